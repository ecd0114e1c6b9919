/*
 * Abstract base for filling a web TreeView from any data object: subclasses implement BuildTree
 * using the stored tree, source and member names. They read each item's members through the
 * reflection helpers below, which accept string indexers, properties or fields.
 */
using System;
using System.Reflection;
using System.Web.UI.WebControls;

namespace Century.Web
{
    public  abstract class TreeBuilderBase
    {
        private TreeView targetTree;
        private object dataSource;
        private string textMember;
        private string valueMember;

        public abstract void BuildTree();

        public TreeView TargetTree
        {
            get{return targetTree;}
            set
            {
                targetTree = value;
            }
        }
        
        public object DataSource
        {
            get{return dataSource;}
            set
            {
                dataSource = value;
            }
        }

        public string TextMember
        {
            get{return textMember;}
            set
            {
                textMember = value;
            }
        }
        public string ValueMember
        {
            get{return valueMember;}
            set
            {
                valueMember = value;
            }
        }

        /// <summary>
        /// Lookup order matters: a string indexer named Item wins over a property of the same name,
        /// then a readable parameterless public property, then a public field.
        /// </summary>
        protected virtual object GetMemberValue(object source, string memberName)
        {
            if(source==null) return null;
            // With no member name the whole item is used, so a list of plain strings yields each
            // string itself.
            if(memberName==null || memberName==string.Empty)
                return  source.ToString();

            Type t = source.GetType();
            PropertyInfo itemProperty = t.GetProperty("Item",new Type[]{typeof(string)});
            if(itemProperty!=null)
                return itemProperty.GetValue(source,new object[]{memberName});
            PropertyInfo pi = t.GetProperty(memberName,Type.EmptyTypes);
            if(pi!=null && pi.CanRead)
                return pi.GetValue(source,null);

            FieldInfo fi = t.GetField(memberName);
            if(fi!=null)
                return fi.GetValue(source);

            // Reached only when all three lookups find nothing; a member that exists but holds
            // null returns null instead.
            throw new ArgumentException("未找到指定成员");
        }

        /// <summary>
        /// A null source or a null member value gives null, not an empty string.
        /// </summary>
        protected virtual string GetMemberString(object source, string memberName)
        {
            object obj = GetMemberValue(source,memberName);
            if(obj!=null)return obj.ToString();
            return null;
        }
    }
}
