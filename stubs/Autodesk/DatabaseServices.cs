// Stand-in for the CAD host's drawing database (Autodesk.AutoCAD.DatabaseServices): an
// in-memory drawing that a host, an example or a test builds. The host itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct ObjectId
    {
        internal ObjectId(long handle)
        {
            Handle = handle;
        }

        internal long Handle { get; }

        public static ObjectId Null => default;

        public bool IsNull => Handle == 0;
    }

    public class ObjectIdCollection : Collection<ObjectId>
    {
    }

    public enum OpenMode
    {
        ForRead,
        ForWrite
    }

    public class DBObject
    {
        public ObjectId Id { get; internal set; }

        public Database Database { get; internal set; }
    }

    /// <summary>
    /// An object drawn in the drawing, as opposed to the property data attached to it.
    /// </summary>
    public class Entity : DBObject
    {
    }

    public class Database
    {
        private readonly List<DBObject> objects = new List<DBObject>();

        public Database()
        {
            TransactionManager = new TransactionManager(this);
        }

        public TransactionManager TransactionManager { get; }

        /// <summary>
        /// Adds the object to the drawing and gives it its id.
        /// </summary>
        public ObjectId AddDBObject(DBObject obj)
        {
            objects.Add(obj);
            obj.Id = new ObjectId(objects.Count);
            obj.Database = this;
            return obj.Id;
        }

        internal IEnumerable<DBObject> Objects => objects;

        internal DBObject GetObject(ObjectId id) => objects[(int)id.Handle - 1];
    }

    public class TransactionManager
    {
        private readonly Database database;

        internal TransactionManager(Database database)
        {
            this.database = database;
        }

        public Transaction StartTransaction() => new Transaction(database);
    }

    /// <summary>
    /// Objects are only read here, so ending a transaction has nothing to undo.
    /// </summary>
    public class Transaction : IDisposable
    {
        private readonly Database database;

        internal Transaction(Database database)
        {
            this.database = database;
        }

        public DBObject GetObject(ObjectId id, OpenMode mode) => database.GetObject(id);

        public void Dispose()
        {
        }
    }
}
