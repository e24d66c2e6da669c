/*
 * Checks each public BelviLixSHAPI method against the hanger Program.PlaceHanger builds. It also
 * uses a copy with the same type and category but no instance data, which the instance-level calls
 * must answer with false, null, nothing added or an empty result.
 */
using Autodesk.Revit.DB;
using BelviLixPluginsSHCommonData;
using BelviLixPluginsSHStressUtil;
using System.Collections.Generic;
using static PellaTec.BelviLixSHAPI;
using Xunit;

public class BelviLixSHAPITests
{
    /// <summary>
    /// xUnit creates a new class instance for each test, so each Fact gets its own hanger, and the
    /// part-id change in the first test does not reach the others.
    /// </summary>
    private readonly FamilyInstance hanger = Program.PlaceHanger();

    private FamilyInstance WithoutData() => new FamilyInstance { Symbol = hanger.Symbol, Category = hanger.Category };

    [Fact]
    public void IsBelviLixSHNeedsCategoryPartIdAndData()
    {
        Assert.True(IsBelviLixSH(hanger));
        Assert.False(IsBelviLixSH(WithoutData()));
        FamilyInstance pipe = Program.PlaceHanger();
        pipe.Category = new Category { Id = new ElementId(BuiltInCategory.OST_PipeCurves) };
        Assert.False(IsBelviLixSH(pipe));
        hanger.Symbol.Parameters[0].Value = 750;
        Assert.False(IsBelviLixSH(hanger));
    }

    [Fact]
    public void GettersReadStoredDataBack()
    {
        Assert.NotNull(GetSHFamilyProperty(hanger.Symbol.Family));
        Assert.NotNull(GetSHSymbolProperty(hanger.Symbol));
        Assert.IsType<SHRelationshipWithStructure>(GetSHInstanceProperty(hanger).Relationships[4]);
        Assert.Null(GetSHInstanceProperty(WithoutData()));
    }

    [Fact]
    public void GetSHRelatedIdsAddsInCodeOrder()
    {
        var shIds = new List<string>();
        var mepIds = new List<KeyValuePair<string, string>>();
        var structureIds = new List<KeyValuePair<string, string>>();
        GetSHRelatedIds(hanger, shIds, mepIds, structureIds);
        // The copy without data adds nothing, so the lists hold only the hanger's ids, in the
        // order of its Relationships.
        GetSHRelatedIds(WithoutData(), shIds, mepIds, structureIds);
        Assert.Equal(new[] { "parent-1", "child-1", "child-2" }, shIds);
        Assert.Equal("link-1", Assert.Single(mepIds).Value);
        Assert.Equal("beam-1", Assert.Single(structureIds).Key);
    }

    [Fact]
    public void GetRootPointsInFeetWithRootType()
    {
        var roots = GetRootPoints(hanger);
        // The stored 3048 mm divided by 304.8 mm per foot gives 10.0. Likewise, root-2's X of
        // 609.6 mm gives 2.0 below.
        Assert.Equal(10.0, roots[0].Key.Z);
        Assert.Equal(RootPartType.ROOT_TYPE_EXPANSION_BOLT, roots[0].Value);
        Assert.Equal(2.0, roots[1].Key.X);
        // root-2 has no entry in RootPlanes, so the expected type is NONE, the enum's default.
        Assert.Equal(RootPartType.ROOT_TYPE_NONE, roots[1].Value);
        Assert.Empty(GetRootPoints(WithoutData()));
    }

    [Fact]
    public void GetBusinessModelFillsTheGivenList()
    {
        SHInstance shInstance = GetSHInstance(hanger);
        var busiEles = new List<ElementData>();
        Assert.True(GetBusinessModel(new List<SHInstance> { shInstance }, busiEles));
        Assert.False(GetBusinessModel(new List<SHInstance> { shInstance }, null));
        // GetSHInstance of the copy without data is expected to be null. The Single check below
        // shows this failed call added nothing to busiEles.
        Assert.False(GetBusinessModel(new List<SHInstance> { shInstance, GetSHInstance(WithoutData()) }, busiEles));
        ElementData element = Assert.Single(busiEles);
        Assert.Equal("hanger-1", element.Id);
        Assert.Equal(shInstance.InstanceData.RootPoints, element.RootPoints);
    }
}
