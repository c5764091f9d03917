// Stand-in for the CAD host's editor (Autodesk.AutoCAD.EditorInput): selections over an
// in-memory drawing. What the host's user picks is set by the host that runs the stand-in.
using System.Collections.Generic;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.EditorInput
{
    public enum PromptStatus
    {
        OK,
        Cancel,
        Error
    }

    public class PromptSelectionOptions
    {
        public bool SingleOnly { get; set; }
    }

    public class SelectedObject
    {
        internal SelectedObject(ObjectId objectId)
        {
            ObjectId = objectId;
        }

        public ObjectId ObjectId { get; }
    }

    public class SelectionSet
    {
        private readonly ObjectId[] ids;

        internal SelectionSet(ObjectId[] ids)
        {
            this.ids = ids;
        }

        public int Count => ids.Length;

        public SelectedObject this[int index] => new SelectedObject(ids[index]);

        public ObjectId[] GetObjectIds() => ids.ToArray();
    }

    public class PromptSelectionResult
    {
        internal PromptSelectionResult(ObjectId[] ids, PromptStatus statusWhenEmpty)
        {
            Status = ids.Length == 0 ? statusWhenEmpty : PromptStatus.OK;
            Value = ids.Length == 0 ? null : new SelectionSet(ids);
        }

        public PromptStatus Status { get; }

        public SelectionSet Value { get; }
    }

    public class Editor
    {
        private readonly Database database;
        private ObjectId[] implied = new ObjectId[0];

        internal Editor(Database database)
        {
            this.database = database;
        }

        /// <summary>
        /// What the host's user picks at the next selection prompt, in the order picked.
        /// </summary>
        public List<ObjectId> Picks { get; } = new List<ObjectId>();

        /// <summary>
        /// Every object drawn in the drawing.
        /// </summary>
        public PromptSelectionResult SelectAll() =>
            new PromptSelectionResult(database.Objects.OfType<Entity>().Select(o => o.Id).ToArray(), PromptStatus.Error);

        public PromptSelectionResult GetSelection(PromptSelectionOptions options) =>
            new PromptSelectionResult(Picks.Take(options.SingleOnly ? 1 : Picks.Count).ToArray(), PromptStatus.Cancel);

        public void SetImpliedSelection(ObjectId[] selectedObjects) => implied = selectedObjects.ToArray();

        /// <summary>
        /// The selection that SetImpliedSelection left.
        /// </summary>
        public PromptSelectionResult SelectImplied() => new PromptSelectionResult(implied, PromptStatus.Error);
    }
}
