// Stand-in for the Civil 3D property data API (Autodesk.Aec.PropertyData): property set
// definitions and the property sets attached to the objects of an in-memory drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.Aec.PropertyData
{
    public enum DataType
    {
        Text,
        Integer,
        Real,
        TrueFalse,
        List
    }
}

namespace Autodesk.Aec.PropertyData.DatabaseServices
{
    public class PropertyDefinition
    {
        public string Name { get; set; }

        public DataType DataType { get; set; }
    }

    public class PropertySetDefinition : DBObject
    {
        public string Name { get; internal set; }

        public List<PropertyDefinition> Definitions { get; } = new List<PropertyDefinition>();
    }

    public class PropertySetData
    {
        private object data;

        internal PropertySetData(int id, DataType dataType, object data)
        {
            Id = id;
            DataType = dataType;
            this.data = data;
        }

        public int Id { get; }

        public DataType DataType { get; }

        public object GetData() => data;

        internal void SetData(object value) => data = value;
    }

    /// <summary>
    /// The values of one definition's properties on one object; property ids count from 1 in the
    /// definition's order.
    /// </summary>
    public class PropertySet : DBObject
    {
        private readonly List<string> names;

        internal PropertySet(ObjectId ownerId, PropertySetDefinition definition)
        {
            OwnerId = ownerId;
            PropertySetDefinitionName = definition.Name;
            names = definition.Definitions.Select(d => d.Name).ToList();
            PropertySetData = definition.Definitions
                .Select((d, i) => new PropertySetData(i + 1, d.DataType, DefaultData(d.DataType)))
                .ToList();
        }

        internal ObjectId OwnerId { get; }

        public string PropertySetDefinitionName { get; }

        public List<PropertySetData> PropertySetData { get; }

        public string PropertyIdToName(int id) => names[id - 1];

        public int PropertyNameToId(string name) => names.IndexOf(name) + 1;

        public void SetAt(int id, object value) => PropertySetData[id - 1].SetData(value);

        private static object DefaultData(DataType dataType)
        {
            switch (dataType)
            {
                case DataType.Integer:
                    return 0;
                case DataType.Real:
                    return 0.0;
                case DataType.TrueFalse:
                    return false;
                default:
                    return "";
            }
        }
    }

    public static class PropertyDataServices
    {
        /// <summary>
        /// Attaches a property set of the definition to the object, with each value at its
        /// type's default.
        /// </summary>
        public static void AddPropertySet(DBObject obj, ObjectId propertySetDefinitionId)
        {
            using (Transaction tr = obj.Database.TransactionManager.StartTransaction())
            {
                var definition = (PropertySetDefinition)tr.GetObject(propertySetDefinitionId, OpenMode.ForRead);
                obj.Database.AddDBObject(new PropertySet(obj.Id, definition));
            }
        }

        public static ObjectIdCollection GetPropertySets(DBObject obj)
        {
            var ids = new ObjectIdCollection();
            foreach (PropertySet pset in obj.Database.Objects.OfType<PropertySet>().Where(p => p.OwnerId.Equals(obj.Id)))
                ids.Add(pset.Id);
            return ids;
        }
    }

    public class DictionaryPropertySetDefinitions : IDisposable
    {
        private readonly Database database;

        public DictionaryPropertySetDefinitions(Database database)
        {
            this.database = database;
        }

        private IEnumerable<PropertySetDefinition> Definitions => database.Objects.OfType<PropertySetDefinition>();

        /// <summary>
        /// The names of the definitions that some attached property set uses.
        /// </summary>
        public List<string> NamesInUse
        {
            get
            {
                var used = new HashSet<string>(database.Objects.OfType<PropertySet>().Select(p => p.PropertySetDefinitionName));
                return Definitions.Select(d => d.Name).Where(used.Contains).ToList();
            }
        }

        public void AddNewRecord(string name, PropertySetDefinition definition)
        {
            definition.Name = name;
            database.AddDBObject(definition);
        }

        public ObjectId GetAt(string name) => Definitions.First(d => d.Name == name).Id;

        public void Dispose()
        {
        }
    }
}
