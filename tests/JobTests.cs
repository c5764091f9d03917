using System.Linq;
using Autodesk.Aec.PropertyData;
using Autodesk.Aec.PropertyData.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.EditorInput;
using PSED_Civil3D_Plugin.Model;
using Xunit;

namespace PSED.Tests
{
    /// <summary>
    /// The palette's jobs, joined as PSEDCommands joins them.
    /// </summary>
    public class JobTests
    {
        private readonly Database db = new Database();
        private readonly Document doc;
        private readonly ObjectId door;
        private readonly ObjectId wall;

        public JobTests()
        {
            doc = new Document(db);
            door = Drawing.Define(db, "Door", ("Width", DataType.Real), ("FireRated", DataType.TrueFalse), ("Finish", DataType.List));
            wall = Drawing.Define(db, "Wall", ("Height", DataType.Integer), ("Code", DataType.Text));
            // This definition is never attached, so Refresh must leave it out.
            Drawing.Define(db, "Unused", ("Note", DataType.Text));
        }

        /// <summary>
        /// PSED and Refresh: the definitions in use.
        /// </summary>
        private PSEDAcadObject Refresh()
        {
            var ids = new ObjectIdCollection();
            using (var definitions = new DictionaryPropertySetDefinitions(db))
                foreach (string name in definitions.NamesInUse)
                    ids.Add(definitions.GetAt(name));
            return new PSEDAcadObject(doc, ids);
        }

        /// <summary>
        /// Select all which match.
        /// </summary>
        private ObjectId[] SelectAllWhichMatch(PSEDAcadObject reference)
        {
            using (Transaction tr = db.TransactionManager.StartTransaction())
                return doc.Editor.SelectAll().Value.GetObjectIds()
                    .Select(id => new PSEDAcadObject(tr.GetObject(id, OpenMode.ForRead)))
                    .Where(candidate => candidate.MatchesFilter(reference))
                    .Select(candidate => candidate.Id).ToArray();
        }

        [Fact]
        public void RefreshListsTheDefinitionsInUseWithTheirTypesNoneActive()
        {
            Drawing.Draw(db, door);
            Drawing.Draw(db, wall);
            // A third object with no property set, which should not add to the definitions in use.
            Drawing.Draw(db);

            PSEDAcadObject reference = Refresh();

            // The definitions come in their definition order, and "Unused" is absent.
            Assert.Equal(new[] { "Door", "Wall" }, reference.PropertySetNames);
            // Real maps to Double, TrueFalse to Boolean and List to String.
            Assert.Equal(new[] { DataTypes.Double, DataTypes.Boolean, DataTypes.String },
                reference.GetPropertySet("Door").PsedDataEntries.Select(d => d.DataType));
            Assert.Equal(new[] { DataTypes.Integer, DataTypes.String },
                reference.GetPropertySet("Wall").PsedDataEntries.Select(d => d.DataType));
            Assert.All(reference.PsedPsetEntries, pset => Assert.False(pset.IsActive));
            Assert.False(reference.WasSelected);
        }

        [Fact]
        public void SelectAllWhichMatchSelectsExactlyTheObjectsHoldingAMatchingValue()
        {
            Entity higher = Drawing.Draw(db, wall, ("Height", 3));
            Entity lower = Drawing.Draw(db, wall, ("Height", 2));
            Entity aDoor = Drawing.Draw(db, door);
            Drawing.Draw(db);
            PSEDAcadObject reference = Refresh();

            // With nothing active, every object bearing a property set matches, whichever set it
            // is; the bare object does not.
            Assert.Equal(new[] { higher.Id, lower.Id, aDoor.Id }, SelectAllWhichMatch(reference));

            PSEDPropertyData height = reference.GetPropertySet("Wall").GetData("Height");
            height.IsActive = true;
            // The candidate must exceed the reference: height 3 is greater than 2 and matches,
            // while 2 does not.
            height.SelectedFilterIndex = height.ApplicableFilters.FindIndex(f => f is GreaterThan);
            height.Data = "2";

            Assert.Equal(new[] { higher.Id }, SelectAllWhichMatch(reference));
        }

        [Fact]
        public void LoadFromObjectCarriesThePickedValuesAndMatchesTheObjectsSharingOne()
        {
            Entity picked = Drawing.Draw(db, door, ("Width", 0.9), ("Finish", "Oak"));
            Entity sameWidth = Drawing.Draw(db, door, ("Width", 0.9));
            Drawing.Draw(db, door, ("Width", 1.2));
            doc.Editor.Picks.Add(picked.Id);

            PSEDAcadObject reference;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                PromptSelectionResult psr = doc.Editor.GetSelection(new PromptSelectionOptions { SingleOnly = true });
                reference = new PSEDAcadObject(tr.GetObject(psr.Value[0].ObjectId, OpenMode.ForRead));
                reference.Id = ObjectId.Null;
            }

            // Picked values carry over as text.
            Assert.Equal("Oak", reference.GetPropertySet("Door").GetData("Finish").Data);
            reference.GetPropertySet("Door").GetData("Width").IsActive = true;
            // Only Width is active, so both 0.9 doors match whatever their Finish is, and the 1.2
            // door does not.
            Assert.Equal(new[] { picked.Id, sameWidth.Id }, SelectAllWhichMatch(reference));
        }

        [Fact]
        public void AnObjectWithARepeatedPropertySetIsRefused()
        {
            Entity twice = Drawing.Draw(db, door);
            // A second Door set on the same object makes the constructor throw.
            Drawing.Attach(twice, door);

            Assert.Throws<System.ArgumentException>(() => new PSEDAcadObject(twice));
        }
    }
}
