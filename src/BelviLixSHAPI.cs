/*
 * Exposes static Revit helpers for family instances that carry SH data. IsBelviLixSH decides
 * whether an instance qualifies. It checks the category, then a part-type parameter on the
 * instance's symbol, then an entity stored under the SH instance schema. The other methods read
 * data that RevitSchemaUtility stored on families, symbols and instances, or convert an instance
 * with ConvertUtility. That converted instance feeds relationship listing, business-model
 * calculation and root-point extraction.
 */
using Autodesk.Revit.DB;
using BelviLixPluginsSHCalculateUtil;
using BelviLixPluginsSHCommonData;
using BelviLixPluginsSHStressUtil;
using BelviLixRevitSHInteraction;
using System;
using System.Collections.Generic;

namespace PellaTec
{
    public class BelviLixSHAPI
    {
        /// <summary>
        /// Value that the symbol's magiPartTypeId parameter must hold for an instance to count as
        /// SH.
        /// </summary>
        private const int SHPartTypeId = 751;

        public static void Load() 
        { 
        }

        /// <summary>
        /// Returns false at the first failed test, so the schema lookup runs only for mechanical
        /// equipment with the right part type.
        /// </summary>
        public static bool IsBelviLixSH(FamilyInstance instance)
        {
            if (instance == null)
            {
                return false;
            }
            Category category = instance.Category;

            if (category == null)
            {
                return false;
            }
            if (category.Id.IntegerValue != (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                return false;
            }

            // The parameter is read from the family symbol, not the instance. When several
            // parameters share the name, only the first is compared, and a missing parameter means
            // false.
            IList<Parameter> partTypeIdParameters = instance.Symbol.GetParameters("magiPartTypeId");
            if(partTypeIdParameters != null && partTypeIdParameters.Count>0)
            {
                if(partTypeIdParameters[0].AsInteger() != SHPartTypeId)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            Autodesk.Revit.DB.ExtensibleStorage.Schema schema = RevitSchemaUtility.getSHInstanceSchema();

            if (schema == null)
            {
                return false;
            }

            // An instance with no stored entity fails here because its entity has no schema or a
            // different schema GUID.
            Autodesk.Revit.DB.ExtensibleStorage.Entity entity = instance.GetEntity(schema);

            if (entity != null && entity.Schema != null)
            {
                System.Guid schemaGuid = schema.GUID;

                if (entity.SchemaGUID.Equals(schemaGuid))
                {
                    return true;
                }
            }
            return false;
        }

        public static SHFamilyProperty GetSHFamilyProperty(Family Family)
        {
            return RevitSchemaUtility.getDataInSHFamily(Family);
        }

        public static SHSymbolProperty GetSHSymbolProperty(FamilySymbol FamilySymbol)
        {
            return RevitSchemaUtility.getDataInSHFamilySymbol(FamilySymbol);
        }

        public static SHInstanceProperty GetSHInstanceProperty(FamilyInstance instance)
        {
            return RevitSchemaUtility.getDataInSHInstance(instance);
        }

        public static SHInstance GetSHInstance(FamilyInstance instance)
        {
            return ConvertUtility.convertElementToSHInstance(instance);
        }

        /// <summary>
        /// Appends to the three caller-supplied lists without clearing them, so repeated calls or
        /// shared ids can produce duplicates. The lists must be non-null whenever a relationship of
        /// the matching kind exists.
        /// </summary>
        public static void GetSHRelatedIds(FamilyInstance instance, List<string> relatedSHIds, List<KeyValuePair<string, string>> relatedMEPIds, List<KeyValuePair<string, string>> relatedStructureIds)
        {
            try
            {
                // No stored data means no relationships; any other fault reaches the caller.
                foreach (SHRelationship relationship in RevitSchemaUtility.getDataInSHInstance(instance)?.Relationships ?? new List<SHRelationship>())
                {
                    // Types are matched exactly with GetType(), so a subclass of any of these
                    // relationship types is skipped silently.
                    if (relationship.GetType() == typeof(AssemblingSHRelationship))
                    {
                        AssemblingSHRelationship assembling = relationship as AssemblingSHRelationship;
                        // For an assembling relationship the parents are collected, while both
                        // root kinds below contribute their children.
                        relatedSHIds.AddRange(assembling.ParentIds);
                    }
                    else if (relationship.GetType() == typeof(IntegratedRootSHRelationship))
                    {
                        IntegratedRootSHRelationship integratedRoot = relationship as IntegratedRootSHRelationship;
                        relatedSHIds.AddRange(integratedRoot.ChildrenIds);
                    }
                    else if (relationship.GetType() == typeof(AssemblyRootSHRelationship))
                    {
                        AssemblyRootSHRelationship assemblyRoot = relationship as AssemblyRootSHRelationship;
                        relatedSHIds.AddRange(assemblyRoot.ChildrenIds);
                    }
                    else if (relationship.GetType() == typeof(SHRelationShipWithMEP))
                    {
                        SHRelationShipWithMEP mepRelationship = relationship as SHRelationShipWithMEP;
                        // Each pair is (model id, link instance id); the structure branch builds
                        // pairs in the same order.
                        KeyValuePair<string, string> mepPair = new KeyValuePair<string, string>(mepRelationship.MEPModelId, mepRelationship.LinkInstanceID);
                        relatedMEPIds.Add(mepPair);
                    }
                    else if (relationship.GetType() == typeof(SHRelationshipWithStructure))
                    {
                        SHRelationshipWithStructure structureRelationship = relationship as SHRelationshipWithStructure;
                        KeyValuePair<string, string> structurePair = new KeyValuePair<string, string>(structureRelationship.StructureModelId, structureRelationship.LinkInstanceID);
                        relatedStructureIds.Add(structurePair);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Returns false without running the calculator when the output list is null; otherwise it
        /// returns the calculator's own result.
        /// </summary>
        public static bool GetBusinessModel(List<SHInstance> shList, List<ElementData> shBusiEles)
        {
            if(shBusiEles == null)
            {
                return false;
            }
            CalBusinessModel calculator = new CalBusinessModel(shList);
            // Because the list is passed by ref through a parameter, any replacement list assigned
            // by the calculator stays local. The caller sees only changes made to the list object
            // it passed.
            return calculator.GetBusinessModel(ref shBusiEles);
        }

        /// <summary>
        /// Returns an empty list when the instance cannot be converted.
        /// </summary>
        public static List<KeyValuePair<XYZ, RootPartType>> GetRootPoints(FamilyInstance instance)
        {            
            List<KeyValuePair<XYZ, RootPartType>> rootPoints = new List<KeyValuePair<XYZ, RootPartType>>();
            SHInstance shInstance = ConvertUtility.convertElementToSHInstance(instance);
            if(shInstance == null)
            {
                return rootPoints;
            }

            Dictionary<string, Point3D> result = new Dictionary<string, Point3D>();
            SHModelUtil.GetAllSHRootPoints(shInstance, ref result);

            foreach(var root in result)
            {
                // Each coordinate is divided by 304.8, so 609.6 becomes 2.0.
                var point = new XYZ(root.Value.X/304.8, root.Value.Y/304.8, root.Value.Z/304.8);

                // Roots without a matching entry in RootPlanes, or all roots when RootPlanes is
                // null, get ROOT_TYPE_NONE instead of a stored type.
                if (shInstance.InstanceData.RootPlanes != null && shInstance.InstanceData.RootPlanes.ContainsKey(root.Key))
                {
                    var item = new KeyValuePair<XYZ, RootPartType>(point,shInstance.InstanceData.RootPlanes[root.Key].RootType);
                    rootPoints.Add(item);
                }
                else
                {
                    var item = new KeyValuePair<XYZ, RootPartType>(point, RootPartType.ROOT_TYPE_NONE);
                    rootPoints.Add(item);
                }
            }

            return rootPoints;
        }
    }
}
