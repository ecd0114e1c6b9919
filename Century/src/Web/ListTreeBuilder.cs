/*
 * Fills TargetTree's nodes from a flat list in which each item names its parent through a
 * foreign-key member. BuildTree turns the data source into an IList and starts at the items whose
 * foreign key equals RootValue. BuildNodes then recurses, matching each item's foreign key against
 * the parent item's key value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.UI.WebControls;
using System.Collections;

namespace Century.Web
{
    public class ListTreeBuilder : TreeBuilderBase
    {
        /// <summary>
        /// 根节点的父级值
        /// </summary>
        private object rootValue;

        /// <summary>
        /// 主键成员名
        /// </summary>
        private string keyMember;

        /// <summary>
        /// 引用成员名
        /// </summary>
        private string foreignKeyMember;

        /// <summary>
        /// Items whose ForeignKeyMember value equals this, compared with object.Equals, become
        /// top-level nodes. Leaving it null selects the items whose foreign key is null.
        /// </summary>
        public object RootValue
        {
            get { return rootValue; }
            set { rootValue = value; }
        }

        public string KeyMember
        {
            get { return keyMember; }
            set { keyMember = value; }
        }

        public string ForeignKeyMember
        {
            get { return foreignKeyMember; }
            set { foreignKeyMember = value; }
        }

        /// <summary>
        /// 填充树
        /// </summary>
        public override void BuildTree()
        {
            if (DataSource == null)
            {
                throw new LibraryException("DataSource不能为空");
            }

            IList actualDataSource;
            // IListSource is checked first so that sources such as a DataTable yield their list
            // view. A plain enumerable is copied into an ArrayList so the same items can be
            // rescanned for every parent.
            if (DataSource is IListSource)
            {
                actualDataSource = ((IListSource)DataSource).GetList();
            }
            else if (DataSource is IList)
            {
                actualDataSource = (IList)DataSource;
            }
            else if(DataSource is IEnumerable)
            {
                actualDataSource = new ArrayList();
                foreach (object item in ((IEnumerable)DataSource))
                {
                    actualDataSource.Add(item);
                }
            }
            else
            {
                throw new LibraryException("不支持的数据源类型");
            }

            BuildNodes(TargetTree.Nodes, actualDataSource, RootValue);
        }

        /// <summary>
        /// 构建子节点列表
        /// </summary>
        /// <param name="nodes">子节点集</param>
        /// <param name="list">数据源</param>
        /// <param name="parentValue">父节点的键值</param>
        private void BuildNodes(TreeNodeCollection nodes, IList list, object parentValue)
        {
            // Each level rescans the whole list. Keys must form a tree: an item that is its own
            // ancestor would recurse without end.
            foreach (object item in list)
            {
                object value = GetMemberValue(item, ForeignKeyMember);
                // Example: with RootValue null and items {Key 1, FK null} and {Key 2, FK 1}, the
                // first becomes a root, and the recursive call with key 1 places the second under
                // it.
                if (object.Equals(value, parentValue))
                {
                    TreeNode node = new TreeNode();
                    node.Text = GetMemberString(item, TextMember);
                    node.Value = GetMemberString(item, ValueMember);
                    BuildNodes(node.ChildNodes, list, GetMemberValue(item, KeyMember));
                    nodes.Add(node);
                }
            }
        }
    }
}
