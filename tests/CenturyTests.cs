/*
 * Checks Century's paging providers, object-to-text and XML conversion, and tree building against
 * small in-memory data: lists, a DataTable and Sample objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.UI.WebControls;
using Century;
using Century.Web;
using Xunit;

namespace Tests
{
    public class Sample
    {
        /// <summary>
        /// A public field, so TypeConvert output shows it ahead of the properties.
        /// </summary>
        public int Number = 5;
        public string Text { get; set; }
        public int? ParentNumber { get; set; }
    }

    public class CenturyTests
    {
        [Fact]
        public void ListDataProviderPagesAcrossTheEnd()
        {
            ListDataProvider provider = new ListDataProvider(new[] { 0, 1, 2, 3, 4 });
            // The first argument is a start index and the second a count: from 3, ten items are
            // asked for but only 3 and 4 exist.
            Assert.Equal(new object[] { 3, 4 }, ((ArrayList)provider.GetData(3, 10)).ToArray());
            Assert.Empty((ArrayList)provider.GetData(7, 2));
            // HasCount gives the smaller of the request and the item count: 2 of 5, then 5 for 10.
            Assert.Equal(2, provider.HasCount(2));
            Assert.Equal(5, provider.HasCount(10));
        }

        [Fact]
        public void GeneralDataProviderReadsDataTableAndRefusesOtherSources()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name");
            table.Rows.Add("a");
            table.Rows.Add("b");
            GeneralDataProvider provider = new GeneralDataProvider(table);
            Assert.Equal(2, provider.GetCount());
            // GetData(1, 1) takes one row starting at index 1, so the second row, b, comes back as
            // a DataRowView.
            Assert.Equal("b", ((DataRowView)((ArrayList)provider.GetData(1, 1))[0])["Name"]);
            Assert.Throws<ArgumentNullException>(() => new GeneralDataProvider(null));
            // An int is neither null nor a supported source, so it is out of range.
            Assert.Throws<ArgumentOutOfRangeException>(() => new GeneralDataProvider(42));
        }

        [Fact]
        public void TypeConvertWritesFieldsThenPropertiesAndRoundTripsXml()
        {
            Sample sample = new Sample { Text = "x" };
            // A null nullable property is written as null.
            Assert.Equal("<Tests.Sample: Number = 5; Text = x; ParentNumber = null; >", TypeConvert.ToString(sample));
            Sample copy = (Sample)TypeConvert.ToObject(TypeConvert.ToXml(sample), typeof(Sample));
            Assert.Equal("x", copy.Text);
            Assert.Equal(5, copy.Number);
        }

        [Fact]
        public void ToXmlStringHidesWhatToXmlThrows()
        {
            Dictionary<string, int> refused = new Dictionary<string, int>();
            // XmlSerializer cannot handle a Dictionary, so ToXml throws while ToXmlString returns
            // the placeholder.
            Assert.Equal("<N.A/>", TypeConvert.ToXmlString(refused));
            Assert.ThrowsAny<Exception>(() => TypeConvert.ToXml(refused));
        }

        [Fact]
        public void ListTreeBuilderNestsNodesByParentKey()
        {
            TreeView tree = new TreeView();
            ListTreeBuilder builder = new ListTreeBuilder();
            builder.TargetTree = tree;
            builder.KeyMember = "Number";
            builder.ForeignKeyMember = "ParentNumber";
            builder.TextMember = "Text";
            builder.ValueMember = "Number";
            // ParentNumber links each item to the Number of its parent; the item with none becomes
            // the only root.
            builder.DataSource = new[]
            {
                new Sample { Number = 1, Text = "root" },
                new Sample { Number = 2, Text = "child", ParentNumber = 1 },
                new Sample { Number = 3, Text = "grandchild", ParentNumber = 2 },
            };
            builder.BuildTree();
            TreeNode root = Assert.Single(tree.Nodes.Cast<TreeNode>());
            Assert.Equal("root", root.Text);
            TreeNode child = Assert.Single(root.ChildNodes.Cast<TreeNode>());
            // Value comes from Number, formatted as text.
            Assert.Equal("2", child.Value);
            Assert.Equal("grandchild", child.ChildNodes[0].Text);

            builder.DataSource = null;
            // A null DataSource is refused with LibraryException.
            Assert.Throws<LibraryException>(() => builder.BuildTree());
        }
    }
}
