// Stands in for Revit's API, which runs only inside Revit: what src calls and what a host needs to set a model up.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory { OST_MechanicalEquipment = -2001140, OST_PipeCurves = -2008044 }

    public class ElementId
    {
        public ElementId(BuiltInCategory category) { IntegerValue = (int)category; }
        public int IntegerValue { get; }
    }

    public class Category { public ElementId Id { get; set; } }

    public class Parameter
    {
        public string Name { get; set; }
        public int Value { get; set; }
        public int AsInteger() { return Value; }
    }

    public class XYZ
    {
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public readonly double X, Y, Z;
    }

    public class Element
    {
        private readonly Dictionary<Guid, ExtensibleStorage.Entity> entities = new Dictionary<Guid, ExtensibleStorage.Entity>();
        public string UniqueId { get; set; }
        public Category Category { get; set; }
        public List<Parameter> Parameters { get; } = new List<Parameter>();
        public IList<Parameter> GetParameters(string name) { return Parameters.Where(p => p.Name == name).ToList(); }
        /// <summary>
        /// Gives null when the element holds no entity of that schema in this stub, unlike Revit,
        /// which returns an entity whose IsValid() is false.
        /// </summary>
        public ExtensibleStorage.Entity GetEntity(ExtensibleStorage.Schema schema) { return entities.GetValueOrDefault(schema.GUID); }
        public void SetEntity(ExtensibleStorage.Entity entity) { entities[entity.SchemaGUID] = entity; }
    }

    public class Family : Element { }
    public class FamilySymbol : Element { public Family Family { get; set; } }
    public class FamilyInstance : Element { public FamilySymbol Symbol { get; set; } }
}

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> registered = new Dictionary<Guid, Schema>();
        /// <summary>
        /// Construction registers the schema for Lookup here; Revit has no public Schema
        /// constructor and builds schemas through SchemaBuilder.
        /// </summary>
        public Schema(Guid guid) { GUID = guid; registered[guid] = this; }
        public Guid GUID { get; }
        public static Schema Lookup(Guid guid) { return registered.GetValueOrDefault(guid); }
    }

    public class Entity
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public Entity(Schema schema) { Schema = schema; }
        public Schema Schema { get; }
        public Guid SchemaGUID { get { return Schema.GUID; } }
        public T Get<T>(string fieldName) { return fields.TryGetValue(fieldName, out object value) ? (T)value : default(T); }
        public void Set<T>(string fieldName, T value) { fields[fieldName] = value; }
    }
}
