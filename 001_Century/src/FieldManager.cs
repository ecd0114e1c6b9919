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
            using (DbConnection connection = CreateConnection(config))
            {
                foreach (string tableName in TableNames)
                {
                    CreateAdapter(connection, tableName).Update(fieldSet, tableName);
                }
            }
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
            using (DbConnection connection = CreateConnection(config))
            {
                foreach (string tableName in TableNames)
                {
                    CreateAdapter(connection, tableName).Fill(fieldSet, tableName);
                }
            }
            return fieldSet;
        }

        /// <summary>
        /// The connection string named ConnectionName; its providerName picks the ADO.NET provider.
        /// </summary>
        private static DbConnection CreateConnection(FieldConfig config)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[config.ConnectionName];
            DbConnection connection = DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection();
            connection.ConnectionString = settings.ConnectionString;
            return connection;
        }

        /// <summary>
        /// An adapter that reads the whole table and writes changes back through the provider's
        /// command builder.
        /// </summary>
        private static DbDataAdapter CreateAdapter(DbConnection connection, string tableName)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(connection);
            DbDataAdapter adapter = factory.CreateDataAdapter();
            adapter.SelectCommand = connection.CreateCommand();
            adapter.SelectCommand.CommandText = "SELECT * FROM " + tableName;
            DbCommandBuilder builder = factory.CreateCommandBuilder();
            builder.DataAdapter = adapter;
            return adapter;
        }
    }
}
