/*
 * Lists the two storage kinds FieldConfig can select: database or file.
 */
namespace Century.Configuration
{
    public enum PersistentType
    {
        DataBase,
        File
    }
}
