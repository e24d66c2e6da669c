/*
 * Reads the SH data back from extensible storage. getData looks up the schema by its fixed GUID,
 * takes the element's entity for it, and deserializes the JSON in its Data field with
 * JsonSettings. The three typed getters only pick the schema and target type. ConvertUtility wraps
 * a FamilyInstance's instance data in an SHInstance keyed by its UniqueId.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using BelviLixPluginsSHCommonData;
using Newtonsoft.Json;
using System;

namespace BelviLixRevitSHInteraction
{
    // Family, type and instance each keep their SH data as JSON in an entity of their own schema.
    public class RevitSchemaUtility
    {
        public static readonly Guid SHFamilySchemaGuid = new Guid("3c1f6a52-8d0e-4b7a-9f21-5e4d2c7b1a01");
        public static readonly Guid SHSymbolSchemaGuid = new Guid("3c1f6a52-8d0e-4b7a-9f21-5e4d2c7b1a02");
        public static readonly Guid SHInstanceSchemaGuid = new Guid("3c1f6a52-8d0e-4b7a-9f21-5e4d2c7b1a03");
        public const string DataFieldName = "Data";

        // Type names keep each relationship's kind.
        public static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        /// <summary>
        /// Gives null until a schema with the instance GUID has been registered.
        /// </summary>
        public static Schema getSHInstanceSchema()
        {
            return Schema.Lookup(SHInstanceSchemaGuid);
        }

        public static SHFamilyProperty getDataInSHFamily(Family family)
        {
            return getData<SHFamilyProperty>(family, SHFamilySchemaGuid);
        }

        public static SHSymbolProperty getDataInSHFamilySymbol(FamilySymbol symbol)
        {
            return getData<SHSymbolProperty>(symbol, SHSymbolSchemaGuid);
        }

        public static SHInstanceProperty getDataInSHInstance(FamilyInstance instance)
        {
            return getData<SHInstanceProperty>(instance, SHInstanceSchemaGuid);
        }

        private static T getData<T>(Element element, Guid schemaGuid) where T : class
        {
            Schema schema = Schema.Lookup(schemaGuid);
            Entity entity = schema == null ? null : element.GetEntity(schema);
            // A schema that is not registered or an element without an entity gives null rather
            // than an exception. The test's copy without data reads back as null this way.
            return entity == null ? null : JsonConvert.DeserializeObject<T>(entity.Get<string>(DataFieldName), JsonSettings);
        }
    }

    public class ConvertUtility
    {
        public static SHInstance convertElementToSHInstance(FamilyInstance instance)
        {
            SHInstanceProperty data = RevitSchemaUtility.getDataInSHInstance(instance);
            // No stored instance data means no SHInstance. A null in the list makes
            // CalBusinessModel.GetBusinessModel return false.
            if (data == null)
            {
                return null;
            }
            return new SHInstance { Id = instance.UniqueId, InstanceData = data };
        }
    }
}
