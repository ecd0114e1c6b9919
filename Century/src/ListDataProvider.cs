using System;
using System.Collections;
using System.ComponentModel;

namespace Century
{
	/// <summary>
	/// 为实现IList接口的集合提供数据访问。
	/// </summary>
	public class ListDataProvider : IDataProvider
	{
		private IList source;

		#region Constructors
		/// <summary>
		/// 实例化新的ListDataProvider,指定IList作为数据源。
		/// </summary>
		/// <param name="source"></param>
		public ListDataProvider(IList source)
		{
			Source = source;
		}
		/// <summary>
		/// 实例化新的ListDataProvider，指定IEnumerable作为数据源。
		/// </summary>
		/// <param name="source"></param>
		public ListDataProvider(IEnumerable source)
		{
			BuildSource(source);
		}
		#endregion

		/// <summary>
		/// 设置Source字段的值。
		/// </summary>
		/// <param name="source"></param>
		protected void BuildSource(IEnumerable source)
		{
			// The sequence is copied once, so later changes to it are not seen; a null sequence
			// throws here.
			Source = new ArrayList();
			foreach(object obj in source)
			{
				Source.Add(obj);
			}
		}

		/// <summary>
		/// Lets subclasses assign Source themselves.
		/// </summary>
		protected ListDataProvider(){}

		/// <summary>
		/// 获取数据源
		/// </summary>
		protected IList Source
		{
			get {return source;}
			set {source = value;}
		}

		#region Methods
		/// <summary>
		/// 获取数据
		/// </summary>
		/// <param name="start">起始索引</param>
		/// <param name="count">要获取的数据长度</param>
		/// <returns>数据</returns>
		public object GetData( int start, int count )
		{
			// Start past the end gives an empty list; with 25 items, start 20 and count 10 give 5
			// items.
			ArrayList list = new ArrayList(count);
			
			int current = 0;
			for(int i=start; i < Source.Count; i ++) 
			{
				if(current == count) {
					break;
				}
				list.Add(Source[i]);
				current ++;
			}
			return list;			
		}

		/// <summary>
		/// 获取数据元素个数
		/// </summary>
		/// <returns></returns>
		public int GetCount()
		{
			return Source.Count;
		}

		/// <summary>
		/// 分页使用
		/// </summary>
		/// <param name="count"></param>
		/// <returns></returns>
		public int HasCount(int count)
		{
			// Returns the smaller of count and the item count: 25 items and count 10 give 10.
			if(this.Source.Count>count)
				return count;
			else
				return this.Source.Count;
		}

		#endregion
	}

	/// <summary>
	/// 可为IListSource、IList、IEnumerable接口类型的对象提供数据访问。
	/// </summary>
	public class GeneralDataProvider : ListDataProvider
	{
		/// <summary>
		/// 根据指定的数据源实例化新的GeneralDataProvider。
		/// </summary>
		/// <param name="source"></param>
		public GeneralDataProvider(object source)
		{
			if(source==null)
				throw new ArgumentNullException("source","source 不能为空。");

			// IListSource is checked first so its list is used; an IList is kept as is, and other
			// sequences are copied.
			if(source is IListSource)
			{
				Source = ((IListSource)source).GetList();
				return ;
			}
			if(source is IList)
			{
				Source = (IList)source;
				return ;
			}
			if(source is IEnumerable)
			{
				BuildSource((IEnumerable)source);
				return ;
			}
			throw new ArgumentOutOfRangeException("source","不支持的数据源类型");
		}
	}
}
