using System.Linq;
using Autodesk.Aec.PropertyData;
using Autodesk.Aec.PropertyData.DatabaseServices;
using Autodesk.AutoCAD.DatabaseServices;

namespace PSED.Tests
{
    /// <summary>
    /// Builds drawings in the host's stand-in.
    /// </summary>
    internal static class Drawing
    {
        internal static ObjectId Define(Database db, string name, params (string Name, DataType Type)[] properties)
        {
            var definition = new PropertySetDefinition();
            foreach (var (propertyName, type) in properties)
                definition.Definitions.Add(new PropertyDefinition { Name = propertyName, DataType = type });
            using (var dictionary = new DictionaryPropertySetDefinitions(db))
                dictionary.AddNewRecord(name, definition);
            // The id is valid only after AddNewRecord has put the definition into the database.
            return definition.Id;
        }

        /// <summary>
        /// Draws an object; with a definition, attaches a property set of it holding the values.
        /// </summary>
        internal static Entity Draw(Database db, ObjectId definition = default, params (string Name, object Value)[] values)
        {
            var entity = new Entity();
            db.AddDBObject(entity);
            // A default ObjectId is null, so this draws a bare object with no property set.
            if (!definition.IsNull)
                Attach(entity, definition, values);
            return entity;
        }

        internal static void Attach(Entity entity, ObjectId definition, params (string Name, object Value)[] values)
        {
            PropertyDataServices.AddPropertySet(entity, definition);
            using (Transaction tr = entity.Database.TransactionManager.StartTransaction())
            {
                // The last set is taken as the one just attached, so a repeated definition gets
                // its values on the newest set.
                var pset = (PropertySet)tr.GetObject(PropertyDataServices.GetPropertySets(entity).Last(), OpenMode.ForRead);
                foreach (var (name, value) in values)
                    pset.SetAt(pset.PropertyNameToId(name), value);
            }
        }
    }
}
