// Stand-in for the SharePoint server object model, which can't be had here: only the members that
// src/ calls, and what a host needs to fill a web with lists and items.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.SharePoint
{
	public class SPContext
	{
		public static SPContext Current { get; set; }

		public SPWeb Web { get; set; }

		public SPSite Site { get; set; }
	}

	public class SPSite
	{
		public SPWeb RootWeb { get; set; }
	}

	public class SPWeb
	{
		public string Url { get; set; }

		public SPListCollection Lists { get; } = new SPListCollection();
	}

	public class SPListCollection
	{
		private readonly Dictionary<string, SPList> lists = new Dictionary<string, SPList>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// As SharePoint does, a title that the web doesn't hold throws ArgumentException.
		/// </summary>
		public SPList this[string title]
		{
			get
			{
				SPList list;
				if (!lists.TryGetValue(title, out list))
					throw new ArgumentException("List does not exist: " + title);
				return list;
			}
		}

		public SPList Add(string title)
		{
			SPList list = new SPList();
			lists.Add(title, list);
			return list;
		}
	}

	public class SPList
	{
		public SPListItemCollection Items { get; } = new SPListItemCollection();

		public int ItemCount
		{
			get { return Items.Count; }
		}
	}

	public class SPListItemCollection : IEnumerable
	{
		private readonly List<SPListItem> items = new List<SPListItem>();

		public int Count
		{
			get { return items.Count; }
		}

		public SPListItem Add()
		{
			SPListItem item = new SPListItem();
			items.Add(item);
			return item;
		}

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}

	public class SPListItem
	{
		private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

		public object this[string fieldName]
		{
			get { return fields[fieldName]; }
			set { fields[fieldName] = value; }
		}
	}
}

namespace Microsoft.SharePoint.WebPartPages
{
	/// <summary>
	/// Names the tool pane category that a setting is shown under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class SPWebCategoryNameAttribute : Attribute
	{
		public SPWebCategoryNameAttribute(string categoryName)
		{
		}
	}
}

namespace Microsoft.SharePoint.Utilities
{
	/// <summary>
	/// Empty: src/ imports this namespace and calls nothing in it.
	/// </summary>
	public static class SPUtility
	{
	}
}
