/*
 * Wraps one field-type row of a typed data set as a tree of Field objects, with a dictionary keyed
 * by each field's Value. The constructor attaches every row of this type that has no parent ID as
 * a root. AddField and DeleteField change the rows in the data set's Field table together with the
 * RootFields and Children lists, so later data set updates see the same tree.
 */
using System.Collections.Generic;

namespace Century
{
    public class FieldType
    {
        internal readonly FieldSet.FieldTypeRow SourceData;

        /// <summary>
        /// Keyed by field Value; AddField looks parents up here and DeleteField removes entries
        /// from here.
        /// </summary>
        private Dictionary<string, Field> fields;

        private List<Field> rootFields;

        internal FieldType(FieldSet.FieldTypeRow sourceData)
        {
            this.SourceData = sourceData;

            fields = new Dictionary<string, Field>();

            rootFields = new List<Field>();

            // Only parentless rows become roots at this level; the loop adds no child rows itself.
            foreach (FieldSet.FieldRow targetData in sourceData.GetFieldRows())
            {
                if (targetData.IsParentFieldIDNull())
                {
                    RootFields.Add(new Field(this, null, targetData));
                }
            }
        }

        public Dictionary<string, Field> Fields
        {
            get { return fields; }
        }

        public string Name
        {
            get { return SourceData.Name; }
        }

        public List<Field> RootFields
        {
            get { return rootFields; }
        }

        public void AddField(string parentValue, string name, string value)
        {
            FieldSet.FieldRow targetData = ((FieldSet)SourceData.Table.DataSet).Field.NewFieldRow();
            targetData.Name = name;
            targetData.Value = value;
            targetData.FieldType = Name;
            if (parentValue != null)
            {
                // Throws KeyNotFoundException for an unknown parent value, before the new row is
                // added to the table.
                Field parentField = fields[parentValue];
                parentField.Children.Add(new Field(this, parentField, targetData));
                targetData.ParentFieldID = parentField.SourceData.FieldID;
            }
            else
            {
                targetData.SetParentFieldIDNull();
                RootFields.Add(new Field(this, null, targetData));
            }
            ((FieldSet)SourceData.Table.DataSet).Field.Rows.Add(targetData);
        }

        /// <summary>
        /// An unknown value is silently ignored. The field leaves its parent's Children list, and
        /// its children are deleted with it.
        /// </summary>
        public void DeleteField(string value)
        {
            Field field;
            if (Fields.TryGetValue(value, out field))
            {
                // Iterates a copy because each recursive call removes that child from this same
                // Children list, and changing a list while enumerating it throws. Children are
                // deleted before their parent.
                foreach (Field child in new List<Field>(field.Children))
                {
                    DeleteField(child.Value);
                }

                if (field.Parent == null)
                {
                    RootFields.Remove(field);
                }
                else
                {
                    field.Parent.Children.Remove(field);
                }

                Fields.Remove(field.Value);

                // DataRow.Delete marks a stored row as deleted, or drops a row that was added but
                // never accepted.
                field.SourceData.Delete();
            }
        }
    }
}
