/*
 * Typed DataSet plumbing: each table class overrides GetRowType and NewRowFromBuilder so that its
 * rows come back as FieldTypeRow or FieldRow, and the named relation between the tables lets a
 * type row list its field rows. FieldManager finds a type by key in the FieldType table. Field
 * walks GetFieldRows and reads ParentFieldID only after IsParentFieldIDNull says it is set.
 */
using System;
using System.Data;

namespace Century
{
    /// <summary>
    /// Typed DataSet behind FieldType: a table of field types and a table of their fields, each
    /// field naming its type by Name and its parent field, if any, by ParentFieldID.
    /// </summary>
    public class FieldSet : DataSet
    {
        /// <summary>
        /// Only the Field table is kept in a field; the FieldType table is reached through
        /// Tables["FieldType"].
        /// </summary>
        private FieldDataTable field;

        public FieldSet()
        {
            DataSetName = "FieldSet";
            FieldTypeDataTable fieldType = new FieldTypeDataTable();
            field = new FieldDataTable();
            Tables.Add(fieldType);
            Tables.Add(field);
            // Besides linking the tables for GetChildRows, this relation adds a foreign-key
            // constraint, so a field row whose FieldType names no type row is refused while
            // constraints are enforced.
            Relations.Add("FieldType_Field", fieldType.Columns["Name"], field.Columns["FieldType"]);
        }

        public FieldDataTable Field
        {
            get { return field; }
        }

        public class FieldTypeDataTable : DataTable
        {
            public FieldTypeDataTable()
                : base("FieldType")
            {
                // Name is the key, which lets Rows.Find(name) look a type up and rejects a second
                // type of the same name.
                PrimaryKey = new DataColumn[] { Columns.Add("Name", typeof(string)) };
            }

            protected override Type GetRowType()
            {
                return typeof(FieldTypeRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FieldTypeRow(builder);
            }
        }

        public class FieldDataTable : DataTable
        {
            public FieldDataTable()
                : base("Field")
            {
                DataColumn fieldID = Columns.Add("FieldID", typeof(int));
                fieldID.AutoIncrement = true;
                // Rows added locally get FieldID 1, 2, 3 and so on unless an ID is set.
                fieldID.AutoIncrementSeed = 1;
                PrimaryKey = new DataColumn[] { fieldID };
                // Left null for a root field.
                Columns.Add("ParentFieldID", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("Value", typeof(string));
                Columns.Add("FieldType", typeof(string));
            }

            public FieldRow NewFieldRow()
            {
                return (FieldRow)NewRow();
            }

            protected override Type GetRowType()
            {
                // GetChildRows builds its array with this type, which is what lets GetFieldRows
                // cast the result to FieldRow[].
                return typeof(FieldRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new FieldRow(builder);
            }
        }

        public class FieldTypeRow : DataRow
        {
            internal FieldTypeRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public string Name
            {
                get { return (string)this["Name"]; }
            }

            public FieldRow[] GetFieldRows()
            {
                return (FieldRow[])GetChildRows("FieldType_Field");
            }
        }

        public class FieldRow : DataRow
        {
            internal FieldRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            public int FieldID
            {
                get { return (int)this["FieldID"]; }
            }

            public int ParentFieldID
            {
                // Casting DBNull to int throws InvalidCastException, so callers check
                // IsParentFieldIDNull first.
                get { return (int)this["ParentFieldID"]; }
                set { this["ParentFieldID"] = value; }
            }

            public string Name
            {
                get { return (string)this["Name"]; }
                set { this["Name"] = value; }
            }

            public string Value
            {
                get { return (string)this["Value"]; }
                set { this["Value"] = value; }
            }

            public string FieldType
            {
                get { return (string)this["FieldType"]; }
                set { this["FieldType"] = value; }
            }

            public bool IsParentFieldIDNull()
            {
                return IsNull("ParentFieldID");
            }

            public void SetParentFieldIDNull()
            {
                // Makes this a root field.
                this["ParentFieldID"] = DBNull.Value;
            }
        }
    }
}
