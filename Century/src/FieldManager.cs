using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.IO;
using Century.Configuration;

namespace Century
{
    /// <summary>
    /// Hands out field types from the store that the fieldConfig section names, and saves them
    /// back to it.
    /// </summary>
    public static class FieldManager
    {
        private static readonly string[] TableNames = { "FieldType", "Field" };

        private static FieldSet cachedSet;

        private static Dictionary<string, FieldType> cachedTypes = new Dictionary<string, FieldType>();

        /// <summary>
        /// Null when the store holds no field type of that name. When the config is Cacheable,
        /// the loaded FieldSet and each FieldType are kept and handed out again.
        /// </summary>
        public static FieldType GetFieldType(string name)
        {
            FieldConfig config = FieldConfig.GetConfig();
            FieldType fieldType;
            if (config.Cacheable && cachedTypes.TryGetValue(name, out fieldType))
            {
                return fieldType;
            }

            FieldSet fieldSet = config.Cacheable && cachedSet != null ? cachedSet : Load(config);
            FieldSet.FieldTypeRow sourceData = (FieldSet.FieldTypeRow)fieldSet.Tables["FieldType"].Rows.Find(name);
            fieldType = sourceData == null ? null : new FieldType(sourceData);
            if (config.Cacheable)
            {
                cachedSet = fieldSet;
                if (fieldType != null)
                {
                    cachedTypes[name] = fieldType;
                }
            }
            return fieldType;
        }

        /// <summary>
        /// Writes the FieldSet behind fieldType back to the store.
        /// </summary>
        public static void Save(FieldType fieldType)
        {
            FieldConfig config = FieldConfig.GetConfig();
            FieldSet fieldSet = (FieldSet)fieldType.SourceData.Table.DataSet;
            if (config.PersistentType == PersistentType.File)
            {
                fieldSet.WriteXml(config.FilePath);
                return;
            }
            ForEachTable(config, (adapter, tableName) => adapter.Update(fieldSet, tableName));
        }

        private static FieldSet Load(FieldConfig config)
        {
            FieldSet fieldSet = new FieldSet();
            if (config.PersistentType == PersistentType.File)
            {
                if (File.Exists(config.FilePath))
                {
                    fieldSet.ReadXml(config.FilePath);
                }
                return fieldSet;
            }
            ForEachTable(config, (adapter, tableName) => adapter.Fill(fieldSet, tableName));
            return fieldSet;
        }

        /// <summary>
        /// Hands action an adapter for each table that reads the whole table and writes changes
        /// back through the provider's command builder, over the connection string named
        /// ConnectionName, whose providerName picks the ADO.NET provider.
        /// </summary>
        private static void ForEachTable(FieldConfig config, Action<DbDataAdapter, string> action)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[config.ConnectionName];
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            {
                connection.ConnectionString = settings.ConnectionString;
                foreach (string tableName in TableNames)
                {
                    DbDataAdapter adapter = factory.CreateDataAdapter();
                    adapter.SelectCommand = connection.CreateCommand();
                    adapter.SelectCommand.CommandText = "SELECT * FROM " + tableName;
                    DbCommandBuilder builder = factory.CreateCommandBuilder();
                    builder.DataAdapter = adapter;
                    action(adapter, tableName);
                }
            }
        }
    }
}
