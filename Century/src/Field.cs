using System.Collections.Generic;

namespace Century
{
    /// <summary>
    /// One field of a FieldType, wrapping its row in a FieldSet; its children are the fields of the
    /// same type whose ParentFieldID is its FieldID.
    /// </summary>
    public class Field
    {
        internal readonly FieldSet.FieldRow SourceData;

        private Field parent;

        private List<Field> children;

        /// <summary>
        /// Registers the new field in fieldType.Fields under its Value and wraps its child rows.
        /// </summary>
        internal Field(FieldType fieldType, Field parent, FieldSet.FieldRow sourceData)
        {
            this.SourceData = sourceData;
            this.parent = parent;

            children = new List<Field>();

            fieldType.Fields.Add(Value, this);

            foreach (FieldSet.FieldRow targetData in fieldType.SourceData.GetFieldRows())
            {
                if (!targetData.IsParentFieldIDNull() && targetData.ParentFieldID == sourceData.FieldID)
                {
                    Children.Add(new Field(fieldType, this, targetData));
                }
            }
        }

        public Field Parent
        {
            get { return parent; }
        }

        public List<Field> Children
        {
            get { return children; }
        }

        public string Value
        {
            get { return SourceData.Value; }
        }
    }
}
