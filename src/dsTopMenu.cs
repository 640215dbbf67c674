/*
 * Gives a typed DataSet with two tables. GetTopSystemMenu has three fixed columns and a typed row
 * class that reads cells through cached DataColumn objects. GetPositionMenu starts with no columns
 * and no typed row, and is reached only through plain DataRow access. InitClass runs once from the
 * constructor and creates and registers both tables.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace brametra
{
	/// <summary>
	/// 加强型 DataSet：顶级菜单（存储过程 GetTopSystemMenu）与岗位菜单（GetPositionMenu），由 ZenberiaDataBase 使用。
	/// </summary>
	[DesignerCategory("code")]
	public class dsTopMenu : DataSet
	{
		private GetTopSystemMenuDataTable tableGetTopSystemMenu;
		private GetPositionMenuDataTable tableGetPositionMenu;

		public dsTopMenu()
		{
			this.InitClass();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GetTopSystemMenuDataTable GetTopSystemMenu
		{
			get
			{
				return this.tableGetTopSystemMenu;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GetPositionMenuDataTable GetPositionMenu
		{
			get
			{
				return this.tableGetPositionMenu;
			}
		}

		private void InitClass()
		{
			this.DataSetName = "dsTopMenu";
			this.Prefix = "";
			this.Namespace = "http://www.tempuri.org/dsTopMenu.xsd";
			// Both tables take on this zh-CN locale and CaseSensitive false, so their string
			// comparisons and sorting ignore case.
			this.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.CaseSensitive = false;
			this.EnforceConstraints = true;
			// Each table is added once; a second Tables.Add under the same name would throw
			// DuplicateNameException.
			this.tableGetTopSystemMenu = new GetTopSystemMenuDataTable();
			this.Tables.Add(this.tableGetTopSystemMenu);
			this.tableGetPositionMenu = new GetPositionMenuDataTable();
			this.Tables.Add(this.tableGetPositionMenu);
		}

		/// <summary>
		/// GetTopSystemMenu（菜单编号, 菜单名称, 文件名称；其余列由 Fill 建立）
		/// </summary>
		public class GetTopSystemMenuDataTable : DataTable
		{
			private DataColumn column菜单编号;
			private DataColumn column菜单名称;
			private DataColumn column文件名称;

			internal GetTopSystemMenuDataTable() : base("GetTopSystemMenu")
			{
				this.column菜单编号 = new DataColumn("菜单编号", typeof(int));
				this.Columns.Add(this.column菜单编号);
				this.column菜单名称 = new DataColumn("菜单名称", typeof(string));
				this.Columns.Add(this.column菜单名称);
				this.column文件名称 = new DataColumn("文件名称", typeof(string));
				this.Columns.Add(this.column文件名称);
			}

			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}

			internal DataColumn 菜单编号Column
			{
				get
				{
					return this.column菜单编号;
				}
			}

			internal DataColumn 菜单名称Column
			{
				get
				{
					return this.column菜单名称;
				}
			}

			internal DataColumn 文件名称Column
			{
				get
				{
					return this.column文件名称;
				}
			}

			public GetTopSystemMenuRow this[int index]
			{
				get
				{
					// Every row here comes from NewRowFromBuilder below, so the cast holds; an
					// index outside 0 to Count-1 throws.
					return ((GetTopSystemMenuRow)(this.Rows[index]));
				}
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new GetTopSystemMenuRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(GetTopSystemMenuRow);
			}
		}

		public class GetTopSystemMenuRow : DataRow
		{
			private GetTopSystemMenuDataTable tableGetTopSystemMenu;

			internal GetTopSystemMenuRow(DataRowBuilder rb) : base(rb)
			{
				// Kept so each property indexes by the table's DataColumn; the cast holds because
				// only GetTopSystemMenuDataTable builds this row type.
				this.tableGetTopSystemMenu = ((GetTopSystemMenuDataTable)(this.Table));
			}

			public int 菜单编号
			{
				get
				{
					// A DBNull cell makes this cast, and those of the two string properties, throw
					// InvalidCastException; test IsNull first.
					return ((int)(this[this.tableGetTopSystemMenu.菜单编号Column]));
				}
				set
				{
					this[this.tableGetTopSystemMenu.菜单编号Column] = value;
				}
			}

			public string 菜单名称
			{
				get
				{
					return ((string)(this[this.tableGetTopSystemMenu.菜单名称Column]));
				}
				set
				{
					this[this.tableGetTopSystemMenu.菜单名称Column] = value;
				}
			}

			public string 文件名称
			{
				get
				{
					return ((string)(this[this.tableGetTopSystemMenu.文件名称Column]));
				}
				set
				{
					this[this.tableGetTopSystemMenu.文件名称Column] = value;
				}
			}
		}

		/// <summary>
		/// GetPositionMenu（列由 Fill 建立）
		/// </summary>
		public class GetPositionMenuDataTable : DataTable
		{
			/// <summary>
			/// With no columns defined and no NewRowFromBuilder override, rows of this table are
			/// plain DataRow objects, and callers must index them by column name or position.
			/// </summary>
			internal GetPositionMenuDataTable() : base("GetPositionMenu")
			{
			}

			[Browsable(false)]
			public int Count
			{
				get
				{
					// Counts rows marked Deleted until AcceptChanges removes them.
					return this.Rows.Count;
				}
			}
		}
	}
}
