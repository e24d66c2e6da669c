// Plays the host's part: places a hanger with its stored SH data, as Revit and the add-in that
// places supports would, and calls each public method of BelviLixSHAPI on it.
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BelviLixPluginsSHCommonData;
using BelviLixPluginsSHStressUtil;
using BelviLixRevitSHInteraction;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Collections.Generic;
using static PellaTec.BelviLixSHAPI;

public class Program
{
    /// <summary>
    /// Builds the family, type and instance chain one hanger needs and stores JSON under each of
    /// the three SH schemas. The tests call it for a fresh hanger and expect IsBelviLixSH to turn
    /// false when the type's magiPartTypeId is no longer 751 or the category is no longer
    /// mechanical equipment.
    /// </summary>
    public static FamilyInstance PlaceHanger()
    {
        Family family = new Family();
        Store(family, RevitSchemaUtility.SHFamilySchemaGuid, new SHFamilyProperty());
        FamilySymbol symbol = new FamilySymbol { Family = family };
        symbol.Parameters.Add(new Parameter { Name = "magiPartTypeId", Value = 751 });
        Store(symbol, RevitSchemaUtility.SHSymbolSchemaGuid, new SHSymbolProperty());

        // ConvertUtility copies the UniqueId into SHInstance.Id, so the business model element
        // comes out with Id "hanger-1".
        FamilyInstance hanger = new FamilyInstance { UniqueId = "hanger-1", Symbol = symbol, Category = new Category { Id = new ElementId(BuiltInCategory.OST_MechanicalEquipment) } };
        // One relationship of each of the five kinds. Only root-1 gets a root plane, so no root
        // type is stored for root-2.
        Store(hanger, RevitSchemaUtility.SHInstanceSchemaGuid, new SHInstanceProperty
        {
            Relationships =
            {
                new AssemblingSHRelationship { ParentIds = new List<string> { "parent-1" } },
                new IntegratedRootSHRelationship { ChildrenIds = new List<string> { "child-1" } },
                new AssemblyRootSHRelationship { ChildrenIds = new List<string> { "child-2" } },
                new SHRelationShipWithMEP { MEPModelId = "pipe-1", LinkInstanceID = "link-1" },
                new SHRelationshipWithStructure { StructureModelId = "beam-1", LinkInstanceID = "link-2" }
            },
            RootPoints = new Dictionary<string, Point3D> { { "root-1", new Point3D(304.8, 0, 3048) }, { "root-2", new Point3D(609.6, 0, 3048) } },
            RootPlanes = new Dictionary<string, SHRootPlane> { { "root-1", new SHRootPlane { RootType = RootPartType.ROOT_TYPE_EXPANSION_BOLT } } }
        });
        return hanger;
    }

    private static void Store(Element element, Guid schemaGuid, object data)
    {
        // The first Store for a GUID creates the schema, and later calls reuse it through Lookup.
        Entity entity = new Entity(Schema.Lookup(schemaGuid) ?? new Schema(schemaGuid));
        // JsonSettings writes the concrete relationship type beside each list item. getData reads
        // with the same settings, which is how Relationships[4] comes back as
        // SHRelationshipWithStructure.
        entity.Set(RevitSchemaUtility.DataFieldName, JsonConvert.SerializeObject(data, RevitSchemaUtility.JsonSettings));
        element.SetEntity(entity);
    }

    private static void Print(string call, object result)
    {
        // StringEnumConverter prints RootPartType values by name rather than as numbers.
        Console.WriteLine(call + ": " + JsonConvert.SerializeObject(result, new StringEnumConverter()));
    }

    public static void Main()
    {
        Load();
        FamilyInstance hanger = PlaceHanger();
        // Shares the hanger's type but has the pipe category and no stored instance data, so the
        // two IsBelviLixSH lines below can be compared.
        FamilyInstance pipe = new FamilyInstance { Symbol = hanger.Symbol, Category = new Category { Id = new ElementId(BuiltInCategory.OST_PipeCurves) } };
        Print("IsBelviLixSH(hanger)", IsBelviLixSH(hanger));
        Print("IsBelviLixSH(pipe)", IsBelviLixSH(pipe));
        Print("GetSHFamilyProperty", GetSHFamilyProperty(hanger.Symbol.Family));
        Print("GetSHSymbolProperty", GetSHSymbolProperty(hanger.Symbol));
        Print("GetSHInstanceProperty", GetSHInstanceProperty(hanger));
        SHInstance shInstance = GetSHInstance(hanger);
        Print("GetSHInstance", shInstance.Id);

        var shIds = new List<string>();
        var mepIds = new List<KeyValuePair<string, string>>();
        var structureIds = new List<KeyValuePair<string, string>>();
        // The call fills the three lists passed in rather than returning them.
        GetSHRelatedIds(hanger, shIds, mepIds, structureIds);
        Print("GetSHRelatedIds", new object[] { shIds, mepIds, structureIds });
        Print("GetRootPoints", GetRootPoints(hanger));

        var busiEles = new List<ElementData>();
        Print("GetBusinessModel", GetBusinessModel(new List<SHInstance> { shInstance }, busiEles));
        Print("business model", busiEles);
    }
}
