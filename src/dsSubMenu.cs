/*
 * Holds menu rows in a typed DataSet with two tables, GetSubSystemMenu and Table1, that start with
 * the same three columns: 菜单编号 as int, and 菜单名称 and 文件名称 as string. The constructor builds and
 * registers both tables once. Each table makes its own row class through NewRowFromBuilder. Each
 * row keeps a cast reference to its owning table, so its typed properties index cells by that
 * table's DataColumn objects rather than by name.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace brametra
{
	/// <summary>
	/// 加强型 DataSet：子菜单（存储过程 GetSubSystemMenu 的两个结果集 GetSubSystemMenu、Table1），由 ZenberiaDataBase 使用。
	/// </summary>
	[DesignerCategory("code")]
	public class dsSubMenu : DataSet
	{
		private GetSubSystemMenuDataTable tableGetSubSystemMenu;
		private Table1DataTable tableTable1;

		public dsSubMenu()
		{
			// Without this call both table properties return null and Tables stays empty.
			this.InitClass();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public GetSubSystemMenuDataTable GetSubSystemMenu
		{
			get
			{
				return this.tableGetSubSystemMenu;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Table1DataTable Table1
		{
			get
			{
				return this.tableTable1;
			}
		}

		private void InitClass()
		{
			this.DataSetName = "dsSubMenu";
			this.Prefix = "";
			this.Namespace = "http://www.tempuri.org/dsSubMenu.xsd";
			// Tables added to this DataSet take on the zh-CN locale and CaseSensitive false, so
			// Select, sorting and string comparisons in both tables ignore case and follow that
			// culture.
			this.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.CaseSensitive = false;
			this.EnforceConstraints = true;
			// Tables.Add throws DuplicateNameException if a table with the same name is already
			// present, so InitClass runs only once, from the constructor.
			this.tableGetSubSystemMenu = new GetSubSystemMenuDataTable();
			this.Tables.Add(this.tableGetSubSystemMenu);
			this.tableTable1 = new Table1DataTable();
			this.Tables.Add(this.tableTable1);
		}

		/// <summary>
		/// GetSubSystemMenu（菜单编号, 菜单名称, 文件名称；其余列由 Fill 建立）
		/// </summary>
		public class GetSubSystemMenuDataTable : DataTable
		{
			private DataColumn column菜单编号;
			private DataColumn column菜单名称;
			private DataColumn column文件名称;

			internal GetSubSystemMenuDataTable() : base("GetSubSystemMenu")
			{
				// Because the column is typed int, a value stored in it is converted to Int32 on
				// assignment, and a value that cannot be converted makes the assignment throw.
				this.column菜单编号 = new DataColumn("菜单编号", typeof(int));
				this.Columns.Add(this.column菜单编号);
				this.column菜单名称 = new DataColumn("菜单名称", typeof(string));
				this.Columns.Add(this.column菜单名称);
				this.column文件名称 = new DataColumn("文件名称", typeof(string));
				this.Columns.Add(this.column文件名称);
			}

			/// <summary>
			/// Rows.Count includes rows marked Deleted until AcceptChanges removes them, so Count
			/// includes them too.
			/// </summary>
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

			public GetSubSystemMenuRow this[int index]
			{
				get
				{
					// The cast holds for every row in this table because NewRowFromBuilder builds
					// them all as GetSubSystemMenuRow; an index outside 0 to Count-1 throws
					// IndexOutOfRangeException.
					return ((GetSubSystemMenuRow)(this.Rows[index]));
				}
			}

			/// <summary>
			/// NewRowFromBuilder and GetRowType must name the same row class, or the indexer's cast
			/// fails.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new GetSubSystemMenuRow(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(GetSubSystemMenuRow);
			}
		}

		public class GetSubSystemMenuRow : DataRow
		{
			private GetSubSystemMenuDataTable tableGetSubSystemMenu;

			internal GetSubSystemMenuRow(DataRowBuilder rb) : base(rb)
			{
				// Rows are built only by the table's NewRowFromBuilder, so Table is always a
				// GetSubSystemMenuDataTable here.
				this.tableGetSubSystemMenu = ((GetSubSystemMenuDataTable)(this.Table));
			}

			public int 菜单编号
			{
				get
				{
					// A cell holding DBNull makes this cast, and the string casts below, throw
					// InvalidCastException, so a caller must test IsNull on the column first.
					return ((int)(this[this.tableGetSubSystemMenu.菜单编号Column]));
				}
				set
				{
					this[this.tableGetSubSystemMenu.菜单编号Column] = value;
				}
			}

			public string 菜单名称
			{
				get
				{
					return ((string)(this[this.tableGetSubSystemMenu.菜单名称Column]));
				}
				set
				{
					this[this.tableGetSubSystemMenu.菜单名称Column] = value;
				}
			}

			public string 文件名称
			{
				get
				{
					return ((string)(this[this.tableGetSubSystemMenu.文件名称Column]));
				}
				set
				{
					this[this.tableGetSubSystemMenu.文件名称Column] = value;
				}
			}
		}

		/// <summary>
		/// Table1（菜单编号, 菜单名称, 文件名称；其余列由 Fill 建立）
		/// </summary>
		public class Table1DataTable : DataTable
		{
			private DataColumn column菜单编号;
			private DataColumn column菜单名称;
			private DataColumn column文件名称;

			/// <summary>
			/// Has the same columns as GetSubSystemMenuDataTable but is a separate type, so its
			/// rows are Table1Row and never cast to GetSubSystemMenuRow.
			/// </summary>
			internal Table1DataTable() : base("Table1")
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

			public Table1Row this[int index]
			{
				get
				{
					return ((Table1Row)(this.Rows[index]));
				}
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new Table1Row(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(Table1Row);
			}
		}

		public class Table1Row : DataRow
		{
			private Table1DataTable tableTable1;

			internal Table1Row(DataRowBuilder rb) : base(rb)
			{
				this.tableTable1 = ((Table1DataTable)(this.Table));
			}

			public int 菜单编号
			{
				get
				{
					// As in GetSubSystemMenuRow, a DBNull cell makes these casts throw
					// InvalidCastException.
					return ((int)(this[this.tableTable1.菜单编号Column]));
				}
				set
				{
					this[this.tableTable1.菜单编号Column] = value;
				}
			}

			public string 菜单名称
			{
				get
				{
					return ((string)(this[this.tableTable1.菜单名称Column]));
				}
				set
				{
					this[this.tableTable1.菜单名称Column] = value;
				}
			}

			public string 文件名称
			{
				get
				{
					return ((string)(this[this.tableTable1.文件名称Column]));
				}
				set
				{
					this[this.tableTable1.文件名称Column] = value;
				}
			}
		}
	}
}
