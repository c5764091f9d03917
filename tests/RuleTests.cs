/*
 * The tests check the matching rules of PSEDPropertyData and PSEDPropertySet. MatchesFilter is
 * called on the candidate with a reference property or set, and the reference's selected filter
 * and NegateFilter decide the outcome. The tests also cover which filters each DataTypes value
 * offers, the typed setters that write Data as text, the localised filter names, and how a set's
 * three-state IsActive follows its properties.
 */
using System;
using System.Linq;
using Brimeto.PSED;
using PSED_Civil3D_Plugin.Model;
using Xunit;

namespace PSED.Tests
{
    /// <summary>
    /// The rules that the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a reference property named "P" with the filter chosen by name, so every candidate
        /// named "P" is compared on its data.
        /// </summary>
        private static PSEDPropertyData Reference(string filterName, DataTypes type, string data, bool negate)
        {
            var reference = new PSEDPropertyData("P", type) { Data = data, NegateFilter = negate };
            // Filter indexes point into ApplicableFilters, which depend on the type, so the index
            // is looked up by name.
            reference.SelectedFilterIndex = reference.ApplicableFilters.FindIndex(f => f.Name == filterName);
            return reference;
        }

        [Theory]
        [InlineData("FilterNameGreaterThan", DataTypes.Integer, "10", "9", false, true)]
        [InlineData("FilterNameGreaterThan", DataTypes.Double, "2.5", "2.25", false, true)]
        [InlineData("FilterNameGreaterThan", DataTypes.Integer, "2.5", "2", false, false)]
        [InlineData("FilterNameLessThan", DataTypes.Integer, "9", "10", false, true)]
        [InlineData("FilterNameLessThan", DataTypes.Double, "", "1", false, false)]
        [InlineData("FilterNameLessThan", DataTypes.Double, "", "1", true, true)]
        [InlineData("FilterNameEqualsTo", DataTypes.Double, "1.0", "1", false, false)]
        [InlineData("FilterNameEqualsTo", DataTypes.String, "Oak", "Oak", true, false)]
        [InlineData("FilterNameStringContains", DataTypes.String, "Oak veneer", "", false, true)]
        [InlineData("FilterNameStringStartsWith", DataTypes.String, "Oak veneer", "Oak", false, true)]
        [InlineData("FilterNameStringEndsWith", DataTypes.String, "Oak veneer", "Oak", false, false)]
        public void EachFilterComparesTheCandidateWithTheReference(string filterName, DataTypes type, string candidate, string reference, bool negate, bool matches)
        {
            var data = new PSEDPropertyData("P", type) { Data = candidate };

            Assert.Equal(matches, data.MatchesFilter(Reference(filterName, type, reference, negate)));
        }

        [Fact]
        public void APropertyOfAnotherNameNeverMatchesEvenNegated()
        {
            // The name "Q" differs from the reference's "P", so even negation cannot produce a
            // match.
            var data = new PSEDPropertyData("Q", DataTypes.String) { Data = "Oak" };

            Assert.False(data.MatchesFilter(Reference("FilterNameEqualsTo", DataTypes.String, "Ash", true)));
        }

        [Theory]
        [InlineData(DataTypes.String, "FilterNameEqualsTo FilterNameStringContains FilterNameStringStartsWith FilterNameStringEndsWith")]
        [InlineData(DataTypes.Integer, "FilterNameEqualsTo FilterNameLessThan FilterNameGreaterThan")]
        [InlineData(DataTypes.Double, "FilterNameEqualsTo FilterNameLessThan FilterNameGreaterThan")]
        [InlineData(DataTypes.Boolean, "FilterNameEqualsTo")]
        public void EachDataTypeOffersItsFiltersInCatalogueOrder(DataTypes type, string names)
        {
            var data = new PSEDPropertyData("P", type);

            Assert.Equal(names.Split(' '), data.ApplicableFilters.Select(f => f.Name));
            // A new property selects its first filter.
            Assert.Equal(0, data.SelectedFilterIndex);
            data.SelectedFilterIndex = data.ApplicableFilters.Count - 1;
            Assert.Same(data.ApplicableFilters.Last(), data.ActiveFilter);
            // Valid indexes run from 0 to Count - 1.
            Assert.Throws<ArgumentOutOfRangeException>(() => data.SelectedFilterIndex = data.ApplicableFilters.Count);
        }

        [Fact]
        public void EachTypedSetterStoresItsValueOnANewPropertyOrOverText()
        {
            var data = new PSEDPropertyData("P", DataTypes.Integer) { IntData = 7 };
            Assert.Equal("7", data.Data);
            data = new PSEDPropertyData("P", DataTypes.Boolean) { BoolData = false };
            Assert.Equal(bool.FalseString, data.Data);
            data = new PSEDPropertyData("P", DataTypes.Double) { Data = "Oak" };
            // DoubleData replaces the text "Oak" with the current culture's form of 2.5.
            data.DoubleData = 2.5;
            Assert.Equal(2.5.ToString(), data.Data);
        }

        [Fact]
        public void EveryFilterNameIsALocalisedText()
        {
            // GreaterThan's name is a resource key that resolves to "Name Great Than".
            Assert.Equal("Name Great Than", LocalisedTexts.ResourceManager.GetString(new GreaterThan().Name));
            Assert.All(PSEDPropertyData.AvailiableFilters, f => Assert.NotNull(LocalisedTexts.ResourceManager.GetString(f.Name)));
        }

        [Fact]
        public void ASetIsActiveWhenAllItsPropertiesAreMixedWhenSomeAndInactiveWhenNone()
        {
            var pset = new PSEDPropertySet("S");
            // A set with no properties reports false.
            Assert.False(pset.IsActive);
            var first = new PSEDPropertyData("A", DataTypes.String);
            var second = new PSEDPropertyData("B", DataTypes.String);
            pset.AddPSEDPropertyData("A", first);
            pset.AddPSEDPropertyData("B", second);

            first.IsActive = true;
            // One active and one inactive property make the set report null.
            Assert.Null(pset.IsActive);
            second.IsActive = true;
            Assert.True(pset.IsActive);
            // Setting null deactivates every property, just as false would.
            pset.IsActive = null;
            Assert.False(first.IsActive || second.IsActive);
            pset.IsActive = true;
            Assert.True(first.IsActive && second.IsActive);
        }

        [Fact]
        public void ASetMatchesOnlyASetOfItsNameHoldingEveryActiveReferenceProperty()
        {
            var candidate = new PSEDPropertySet("S");
            candidate.AddPSEDPropertyData("A", new PSEDPropertyData("A", DataTypes.String) { Data = "x" });
            var reference = new PSEDPropertySet("S");
            var required = new PSEDPropertyData("B", DataTypes.String);
            reference.AddPSEDPropertyData("B", required);

            // The reference's B is inactive, so it is not required, and the candidate matches
            // without holding B.
            Assert.True(candidate.MatchesFilter(reference));
            // A set with a different name never matches.
            Assert.False(candidate.MatchesFilter(new PSEDPropertySet("T")));
            required.IsActive = true;
            // Once B is active it is required, and the candidate, which lacks B, no longer
            // matches.
            Assert.False(candidate.MatchesFilter(reference));
        }
    }
}
