/*
 * Tests the collection helpers using a plain Person class whose ToString gives first and last
 * name. A six-person list keeps its unsorted order as the reference that RemoveSort must bring
 * back. Tag tests drive a comma-joined tag string through add, edit, move and sort calls and check
 * the stored text after each step. Binding-list tests sort and filter Person rows by property name
 * and render the visible order with Names, so each expected string records the order. The filter
 * list wraps a sortable list, which wraps the source list, and later tests check that sorts, edits
 * and removals pass between these layers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Dravidor.Business.Tests
{
    /// <summary>
    /// Sort and filter tests find FirstName and LastName by name at run time, so renaming either
    /// breaks their string arguments.
    /// </summary>
    public class Person
    {
        public Person(string firstName, string lastName)
        {
            FirstName = firstName;
            LastName = lastName;
        }

        public string FirstName { get; set; }
        public string LastName { get; set; }

        public override string ToString()
        {
            return FirstName + " " + LastName;
        }
    }

    public class CollectionTests
    {
        /// <summary>
        /// Returns a fresh list on each call, so a test that adds or removes rows cannot change
        /// another test's data.
        /// </summary>
        private static List<Person> NewPeople()
        {
            return new List<Person>
            {
                new Person("Ann", "Smith"),
                new Person("Anne", "Brown"),
                new Person("Sam", "Annand"),
                new Person("Bob", "Smythe"),
                new Person("Annie", "Smythe"),
                new Person("Zed", "Jones"),
            };
        }

        /// <summary>
        /// An empty view gives an empty string.
        /// </summary>
        private static string Names(IEnumerable<Person> people)
        {
            return string.Join(", ", people);
        }

        [Fact]
        public void EditsTags()
        {
            TagsValueItem item = new TagsValueItem("b, a");
            // Splitting trims the space after each comma and keeps the stored order.
            Assert.Equal(new[] { "b", "a" }, item.SplitTags());
            Assert.True(item.Contains("A"));

            Assert.True(item.AddTag("c10"));
            // AddTag ignores case when looking for duplicates and returns false on refusing one;
            // RemoveTag below matches the same way.
            Assert.False(item.AddTag("C10"));
            Assert.True(item.AddTag("c9"));
            Assert.True(item.EditTag("a", "alpha"));
            item.RemoveTag("B");
            // Tags are stored joined by bare commas, and the renamed tag keeps its position.
            Assert.Equal("alpha,c10,c9", item.Tags);

            // Moving swaps with a neighbour: alpha,c10,c9 becomes alpha,c9,c10, then c9,alpha,c10.
            Assert.True(item.MoveTagUp("c9"));
            Assert.True(item.MoveTagDown("alpha"));
            Assert.Equal("c9,alpha,c10", item.Tags);
            // The sort is natural, so c9 comes before c10, which plain text order would reverse.
            item.SortTags();
            Assert.Equal("alpha,c9,c10", item.Tags);

            item.SetTags(new[] { "x", "y" });
            Assert.Equal("x, y", new TagsValueItem(item.Tags).ToString());
        }

        [Fact]
        public void TagRulesSplitSanitiseAndRefuse()
        {
            Assert.Equal(new[] { "a", "b" }, IHasTagsExtensions.SplitTags("a,, b ,"));
            // With the flag set, input holding only a separator and spaces is expected to give one
            // empty entry instead of none.
            Assert.Equal(new[] { "" }, IHasTagsExtensions.SplitTags(" , ", true));

            TagsValueItem item = new TagsValueItem("one,two");
            // Commas inside a new tag are stripped instead of splitting it, so x, y,z becomes the
            // single tag x yz.
            Assert.True(item.AddTag("x, y,z"));
            Assert.True(item.Contains("x yz"));
            // EditTag returns false when the old tag is absent or the new text equals it.
            Assert.False(item.EditTag("missing", "new"));
            Assert.False(item.EditTag("one", "one"));
            // Renaming to an existing tag succeeds and the two copies collapse into one.
            Assert.True(item.EditTag("one", "two"));
            Assert.Equal("two,x yz", item.Tags);

            // The first tag cannot move up and the last cannot move down, whatever case is given;
            // a lone tag can move neither way.
            Assert.False(item.MoveTagUp("two"));
            Assert.False(item.MoveTagUp("TWO"));
            Assert.False(item.MoveTagDown("x yz"));
            Assert.False(new TagsValueItem("solo").MoveTagDown("solo"));

            TagsValueItem duplicates = new TagsValueItem("b,a,b");
            // SortTags also drops duplicates.
            duplicates.SortTags();
            Assert.Equal("a,b", duplicates.Tags);
        }

        [Fact]
        public void SelectsValues()
        {
            // The Add overloads take the value; the value and selected state; or the value,
            // display text and selected state.
            SelectableValues<int> values = new SelectableValues<int>();
            values.Add(1);
            values.Add(2, true);
            values.Add(3, "Three", true);
            List<string> changed = new List<string>();
            values[0].PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            List<ListChangedType> listChanges = new List<ListChangedType>();
            values.ListChanged += (s, e) => listChanges.Add(e.ListChangedType);

            values[0].Selected = true;
            // Setting Selected to its current value raises nothing, so two assignments give one
            // PropertyChanged and one ItemChanged.
            values[0].Selected = true;

            Assert.Equal(new[] { SelectableValue.SELECTED }, changed);
            Assert.Equal(new[] { ListChangedType.ItemChanged }, listChanges);
            // Values 2 and 3 were added selected, so selecting the first makes all three selected.
            Assert.True(values.IsAllSelected);
            values.SetAllSelected(false);
            values[1].Selected = true;
            Assert.Equal(new[] { 2 }, values.GetSelectedValues());
            Assert.Equal(1, values.SelectedCount);
            // A value never added returns false rather than throwing.
            Assert.False(values.IsSelected(99));
            Assert.Equal("Three", values.GetSelectableValue(3).Display);
        }

        [Fact]
        public void SelectableStringsCountDistinctValuesAndClone()
        {
            Person[] people = { new Person("Ann", "Smith"), new Person(null, "Brown"), new Person("Ann", "Jones"), new Person("Bob", "Jones") };
            SelectableStrings names = SelectableStrings.NewSelectableStrings(people, "FirstName", null);
            // One entry per distinct FirstName with the number of rows holding it, the null entry
            // first, and all start selected.
            Assert.Equal(new[] { "null:1", "Ann:2", "Bob:1" }, names.Select(n => (n.Value ?? "null") + ":" + n.Count));
            Assert.True(names.IsAllSelected);

            names[1].Tag = "tag";
            names[2].Selected = false;
            // The clone carries each item's Tag and Selected state.
            SelectableStrings clone = names.Clone();
            Assert.Equal("tag", clone[1].Tag);
            Assert.False(clone[2].Selected);

            SelectableValues<double> prices = new SelectableValues<double>();
            // The second argument is a numeric format string used for display.
            prices.Add(1.5, "0.00");
            Assert.Equal("1.50", prices[0].ToString());
            // SetSelectedFrom copies selection by matching values.
            prices.SetSelectedFrom(new[] { new SelectableValue<double> { Value = 1.5, Selected = true } });
            Assert.True(prices.IsSelected(1.5));
        }

        [Fact]
        public void SortsABindingListAndRaisesSortEvents()
        {
            List<Person> people = NewPeople();
            SortableBindingList<Person> list = new SortableBindingList<Person>(people);
            List<string> events = new List<string>();
            // Each handler records IsSorted when it runs, so Changing shows the state before and
            // Changed the state after.
            list.SortChanging += (s, e) => events.Add("Changing:" + list.IsSorted);
            list.SortChanged += (s, e) => events.Add("Changed:" + list.IsSorted);

            // The two rows sharing a last name keep their original relative order.
            list.ApplySort("LastName", ListSortDirection.Ascending);
            Assert.Equal("Sam Annand, Anne Brown, Zed Jones, Ann Smith, Bob Smythe, Annie Smythe", Names(list));
            // The row goes into the wrapped list; RefreshSort picks it up and sorts it first.
            people.Add(new Person("Al", "Aaron"));
            list.RefreshSort();
            Assert.Equal("Al Aaron", list[0].ToString());
            list.RemoveSort();

            // Apply, refresh and remove each raise one Changing and one Changed: false to true,
            // true to true, true to false.
            Assert.Equal(new[] { "Changing:False", "Changed:True", "Changing:True", "Changed:True", "Changing:True", "Changed:False" }, events);
        }

        [Fact]
        public void SortRulesDirectionRestoreAndUnknownNames()
        {
            SortableBindingList<Person> list = new SortableBindingList<Person>(NewPeople());
            int resets = 0;
            list.ListChanged += (s, e) => { if (e.ListChangedType == ListChangedType.Reset) resets++; };

            list.ApplySort(TypeDescriptor.GetProperties(typeof(Person))["FirstName"], ListSortDirection.Descending);
            Assert.Equal("Zed Jones, Sam Annand, Bob Smythe, Annie Smythe, Anne Brown, Ann Smith", Names(list));
            Assert.Equal(ListSortDirection.Descending, list.SortDirection);
            list.ApplySort("LastName", ListSortDirection.Ascending);
            // After two different sorts, RemoveSort restores the construction order, not the first
            // sort's order.
            list.RemoveSort();
            Assert.Equal(Names(NewPeople()), Names(list));
            Assert.False(list.IsSorted);
            Assert.Null(list.SortProperty);
            // Two ApplySort calls and one RemoveSort raise one Reset each.
            Assert.Equal(3, resets);

            Assert.Throws<ArgumentException>(() => list.ApplySort("Age", ListSortDirection.Ascending));
            Assert.True(((IBindingList)list).SupportsSorting);
        }

        [Fact]
        public void FiltersASortedBindingList()
        {
            FilterableBindingList<Person> list = FilterFactory.GetSortedFilter(NewPeople(), "LastName");
            Assert.Equal("Sam Annand, Anne Brown, Zed Jones, Ann Smith, Bob Smythe, Annie Smythe", Names(list));

            // Property names are joined with a pipe; each word must match the start of at least
            // one chosen property, ignoring case, so ann and sm both match only in two rows.
            list.ApplyFilter("FirstName|LastName", "ann sm");
            Assert.Equal("Ann Smith, Annie Smythe", Names(list));
            Assert.True(list.IsFiltered);

            // Sorting a filtered list reorders only the visible rows.
            list.ApplySort("FirstName", ListSortDirection.Descending);
            Assert.Equal("Annie Smythe, Ann Smith", Names(list));
            Assert.Equal("FirstName", list.SortProperty.Name);

            // All six rows return in the current descending first-name sort, not the original
            // order.
            list.RemoveFilter();
            Assert.Equal(6, list.Count);
            Assert.Equal("Zed Jones", list[0].ToString());
        }

        [Fact]
        public void SortsThroughTheFilteredListReachTheSortableList()
        {
            FilterableBindingList<Person> list = FilterFactory.GetSortedFilter(NewPeople());
            SortableBindingList<Person> sortable = (SortableBindingList<Person>)list.SourceList;
            int sortChanges = 0;
            sortable.SortChanged += (s, e) => sortChanges++;

            // The sort is passed to the sortable list beneath, which raises its own SortChanged;
            // RemoveSort passes through too, giving the second.
            list.ApplySort(TypeDescriptor.GetProperties(typeof(Person))["LastName"], ListSortDirection.Descending);
            Assert.Equal("Bob Smythe", list[0].ToString());
            Assert.True(list.IsSorted);
            list.RemoveSort();
            Assert.Equal("Ann Smith", list[0].ToString());
            Assert.Equal(2, sortChanges);
        }

        [Theory]
        [InlineData("ann", "Sam Annand, Anne Brown, Ann Smith, Annie Smythe")]
        [InlineData("ann an", "Sam Annand, Anne Brown, Ann Smith, Annie Smythe")]
        [InlineData("SMY", "Bob Smythe, Annie Smythe")]
        [InlineData("sam ann", "Sam Annand")]
        [InlineData("ann jo", "")]
        public void FilterMatchesEveryWordInAnyProperty(string filter, string expected)
        {
            FilterableBindingList<Person> list = FilterFactory.GetSortedFilter(NewPeople(), "LastName");
            // Words are matched independently and may match the same property, so ann an passes
            // when both match the start of one last name; ann jo has no row matching every word.
            list.ApplyFilter("FirstName|LastName", filter);
            Assert.Equal(expected, Names(list));
        }

        [Fact]
        public void FilterRulesRefreshRemoveAndErrors()
        {
            FilterableBindingList<Person> list = FilterFactory.GetSortedFilter(NewPeople());
            // With no arguments ApplyFilter reuses the last filter and throws
            // ArgumentNullException when there is none.
            Assert.Throws<ArgumentNullException>(() => list.ApplyFilter());

            list.ApplyFilter("LastName", "sm");
            // RefreshFilter replaces only the text and keeps the chosen properties.
            list.RefreshFilter("jo");
            Assert.Equal("Zed Jones", Names(list));
            // Whitespace-only text removes the filter entirely, leaving nothing for the next
            // no-argument call to reuse.
            list.RefreshFilter("  ");
            Assert.False(list.IsFiltered);
            Assert.Equal(6, list.Count);
            Assert.Throws<ArgumentNullException>(() => list.ApplyFilter());

            // A custom FilterMethod gets each chosen property value, not the row, so with
            // FirstName and e only first names ending in e pass.
            list.FilterMethod = (item, filter) => item.ToString().EndsWith((string)filter);
            list.ApplyFilter("FirstName", "e");
            Assert.Equal("Anne Brown, Annie Smythe", Names(list));
            Assert.False(PrefixFilter.Filter(null, "a"));
            Assert.Throws<ArgumentException>(() => list.ApplySort("Age", ListSortDirection.Ascending));
        }

        [Fact]
        public void FilteredViewFollowsChangesToTheSource()
        {
            FilterableBindingList<Person> list = FilterFactory.GetSortedFilter(NewPeople(), "LastName");
            list.ApplyFilter("FirstName|LastName", "ann sm");
            IList<Person> source = list.SourceList;

            // Adding through the view appends to the source and shows the row at the end of the
            // view without re-sorting.
            list.Add(new Person("Anna", "Smart"));
            Assert.Equal("Ann Smith, Annie Smythe, Anna Smart", Names(list));

            list.RemoveAt(0);
            Assert.Equal("Annie Smythe, Anna Smart", Names(list));
            // The source's first row is hidden by this filter, so removing it leaves the view
            // unchanged.
            source.RemoveAt(0);
            Assert.Equal("Annie Smythe, Anna Smart", Names(list));
            Assert.Equal(1, list.IndexOf(source.Last()));
            // Six rows, plus one added, less two removed, leaves five.
            Assert.Equal(5, source.Count);

            // The test expects a row inserted at the front of the source to appear at the end of
            // the view.
            source.Insert(0, new Person("Zoe", "Zane"));
            Assert.Equal("Annie Smythe, Anna Smart, Zoe Zane", Names(list));
        }

        [Fact]
        public void MatchesWildcards()
        {
            // Wildcard is a Regex; the star matches any run and the pattern must cover the whole
            // input, so .bak fails.
            Assert.Matches(new Wildcard("a*.txt"), "abc.txt");
            Assert.DoesNotMatch(new Wildcard("a*.txt"), "abc.txt.bak");
            Assert.Matches(new Wildcard("a?c"), "abc");
            Assert.DoesNotMatch(new Wildcard("a?c"), "abbc");
            // Other regex characters such as plus are literal.
            Assert.DoesNotMatch(new Wildcard("a+b"), "aab");
            Assert.Matches(new Wildcard("A*", RegexOptions.IgnoreCase), "apple");
        }

        [Fact]
        public void CollectsDistinctGuids()
        {
            Guid first = Guid.NewGuid();
            Guid second = Guid.NewGuid();
            GuidCollector collector = new GuidCollector();
            collector.Add(first);
            // Repeats are ignored, so four additions of two values count two.
            collector.AddRange(new[] { second, first, second });

            Assert.Equal(2, collector.Count);
            Assert.True(collector.Contains(second));
            Assert.False(collector.Contains(Guid.Empty));
            // Both sides are ordered first because the collector's order is not relied on.
            Assert.Equal(new[] { first, second }.OrderBy(g => g), collector.ToArray().OrderBy(g => g));
        }
    }
}
