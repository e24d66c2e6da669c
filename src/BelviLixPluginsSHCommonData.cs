/*
 * Data types behind the SH JSON stored on Revit families, types and instances. SHInstanceProperty
 * holds a list of relationships, whose subclasses carry parent or child SH ids or an MEP or
 * structure model id with a link instance id. It also holds root points and root planes keyed by
 * root name. SHInstance pairs that data with an element id.
 */
using System.Collections.Generic;

namespace BelviLixPluginsSHCommonData
{
    public class SHFamilyProperty
    {
    }

    public class SHSymbolProperty
    {
    }

    public class SHInstanceProperty
    {
        /// <summary>
        /// Starts as an empty list, so a collection initializer like the one in Program adds to it.
        /// RootPoints and RootPlanes have no default and stay null unless set.
        /// </summary>
        public List<SHRelationship> Relationships { get; set; } = new List<SHRelationship>();
        // By root name: where it meets the structure (mm), and the plane it is fixed on.
        public Dictionary<string, Point3D> RootPoints { get; set; }
        /// <summary>
        /// Need not have a key for every root point: the example hanger has a plane for root-1
        /// only.
        /// </summary>
        public Dictionary<string, SHRootPlane> RootPlanes { get; set; }
    }

    public class SHRelationship
    {
    }

    public class AssemblingSHRelationship : SHRelationship
    {
        public List<string> ParentIds { get; set; }
    }

    public class IntegratedRootSHRelationship : SHRelationship
    {
        public List<string> ChildrenIds { get; set; }
    }

    public class AssemblyRootSHRelationship : SHRelationship
    {
        public List<string> ChildrenIds { get; set; }
    }

    public class SHRelationShipWithMEP : SHRelationship
    {
        public string MEPModelId { get; set; }
        public string LinkInstanceID { get; set; }
    }

    public class SHRelationshipWithStructure : SHRelationship
    {
        public string StructureModelId { get; set; }
        public string LinkInstanceID { get; set; }
    }

    public class SHRootPlane
    {
        public RootPartType RootType { get; set; }
    }

    public enum RootPartType
    {
        /// <summary>
        /// First member, value 0, so it is what an unset RootType holds.
        /// </summary>
        ROOT_TYPE_NONE,
        ROOT_TYPE_EXPANSION_BOLT,
        ROOT_TYPE_EMBEDDED_PLATE,
        ROOT_TYPE_BEAM_CLAMP
    }

    // A point in millimetres.
    public struct Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }

    public class SHInstance
    {
        public string Id { get; set; }
        public SHInstanceProperty InstanceData { get; set; }
    }
}
