/*
 * Holds settings for field storage: whether fields are kept in a file or a database, the file
 * path, the connection name and a cacheable flag. Each property reads and writes the section's
 * indexer under its attribute name, falling back to the declared default. GetConfig loads the
 * section named fieldConfig.
 */
using System.Configuration;

namespace Century.Configuration
{
    public class FieldConfig : ConfigurationSection
    {
        [ConfigurationProperty("persistentType", DefaultValue = PersistentType.File)]
        public PersistentType PersistentType
        {
            get { return (PersistentType)this["persistentType"]; }
            set { this["persistentType"] = value; }
        }

        [ConfigurationProperty("filePath", DefaultValue = "field.config")]
        public string FilePath
        {
            get { return (string)this["filePath"]; }
            set { this["filePath"] = value; }
        }

        [ConfigurationProperty("connectionName", DefaultValue = "fieldConnection")]
        public string ConnectionName
        {
            get { return (string)this["connectionName"]; }
            set { this["connectionName"] = value; }
        }

        [ConfigurationProperty("cacheable", DefaultValue = true)]
        public bool Cacheable
        {
            get { return (bool)this["cacheable"]; }
            set { this["cacheable"] = value; }
        }

        /// <summary>
        /// 获取字段配置节点
        /// </summary>
        /// <returns></returns>
        public static FieldConfig GetConfig()
        {
            FieldConfig fieldConfig = ConfigurationManager.GetSection("fieldConfig") as FieldConfig;
            // A section that is missing, or of another type (so the as cast yields null), gives a
            // fresh instance carrying the defaults: File, field.config, fieldConnection and
            // caching on.
            if (fieldConfig == null)
            {
                return new FieldConfig();
            }
            else
            {
                return fieldConfig;
            }
        }
    }
}
