/*
 * Defines a typed DataSet that holds two tables, both created once by the constructor through
 * InitClass. 基础信息_岗位编号 defines no columns of its own. 基础信息_数据岗位 defines three columns keyed by a
 * negative auto-increment column and exposes typed rows whose properties cast each cell to its
 * column type.
 */
using System;
using System.Data;
using System.ComponentModel;

namespace brametra
{
	/// <summary>
	/// 加强型 DataSet：岗位编号与数据岗位（数据锁定），由 ZenberiaDataBase 使用。
	/// </summary>
	[DesignerCategory("code")]
	public class ZenberiaDataSet : DataSet
	{
		private 基础信息_岗位编号DataTable table基础信息_岗位编号;
		private 基础信息_数据岗位DataTable table基础信息_数据岗位;

		public ZenberiaDataSet()
		{
			this.InitClass();
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public 基础信息_岗位编号DataTable 基础信息_岗位编号
		{
			get
			{
				return this.table基础信息_岗位编号;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public 基础信息_数据岗位DataTable 基础信息_数据岗位
		{
			get
			{
				return this.table基础信息_数据岗位;
			}
		}

		private void InitClass()
		{
			this.DataSetName = "ZenberiaDataSet";
			this.Prefix = "";
			this.Namespace = "http://www.tempuri.org/ZenberiaDataSet.xsd";
			// The zh-CN culture and CaseSensitive false govern string comparison in Select,
			// sorting and unique checks, so values that differ only in case compare as equal.
			this.Locale = new System.Globalization.CultureInfo("zh-CN");
			this.CaseSensitive = false;
			// With constraints enforced, adding a row whose 行列标志 repeats an existing value throws.
			this.EnforceConstraints = true;
			this.table基础信息_岗位编号 = new 基础信息_岗位编号DataTable();
			this.Tables.Add(this.table基础信息_岗位编号);
			this.table基础信息_数据岗位 = new 基础信息_数据岗位DataTable();
			this.Tables.Add(this.table基础信息_数据岗位);
		}

		/// <summary>
		/// 基础信息_岗位编号（自动编号, 岗位编号, 岗位名称；列由 Fill 按数据库的类型建立）
		/// </summary>
		public class 基础信息_岗位编号DataTable : DataTable
		{
			internal 基础信息_岗位编号DataTable() : base("基础信息_岗位编号")
			{
			}

			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}
		}

		/// <summary>
		/// 基础信息_数据岗位：行列标志（标识列）, 自动编号（被锁定数据的 Guid）, 岗位编号（NULL 为全体）
		/// </summary>
		public class 基础信息_数据岗位DataTable : DataTable
		{
			private DataColumn column行列标志;
			private DataColumn column自动编号;
			private DataColumn column岗位编号;

			internal 基础信息_数据岗位DataTable() : base("基础信息_数据岗位")
			{
				// A seed and step of -1 give new rows the keys -1, -2, -3 and so on. These stay
				// apart from any positive keys loaded into the table.
				this.column行列标志 = new DataColumn("行列标志", typeof(int));
				this.column行列标志.AutoIncrement = true;
				this.column行列标志.AutoIncrementSeed = -1;
				this.column行列标志.AutoIncrementStep = -1;
				this.column行列标志.AllowDBNull = false;
				this.column行列标志.Unique = true;
				this.Columns.Add(this.column行列标志);
				this.column自动编号 = new DataColumn("自动编号", typeof(Guid));
				this.Columns.Add(this.column自动编号);
				this.column岗位编号 = new DataColumn("岗位编号", typeof(string));
				this.Columns.Add(this.column岗位编号);
				this.PrimaryKey = new DataColumn[] {this.column行列标志};
			}

			[Browsable(false)]
			public int Count
			{
				get
				{
					return this.Rows.Count;
				}
			}

			internal DataColumn 行列标志Column
			{
				get
				{
					return this.column行列标志;
				}
			}

			internal DataColumn 自动编号Column
			{
				get
				{
					return this.column自动编号;
				}
			}

			internal DataColumn 岗位编号Column
			{
				get
				{
					return this.column岗位编号;
				}
			}

			public 基础信息_数据岗位Row this[int index]
			{
				get
				{
					return ((基础信息_数据岗位Row)(this.Rows[index]));
				}
			}

			public void Add基础信息_数据岗位Row(基础信息_数据岗位Row row)
			{
				this.Rows.Add(row);
			}

			public 基础信息_数据岗位Row New基础信息_数据岗位Row()
			{
				return ((基础信息_数据岗位Row)(this.NewRow()));
			}

			/// <summary>
			/// Overriding both row hooks makes NewRow build a 基础信息_数据岗位Row, which the casts in
			/// New基础信息_数据岗位Row and the indexer depend on.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new 基础信息_数据岗位Row(builder);
			}

			protected override Type GetRowType()
			{
				return typeof(基础信息_数据岗位Row);
			}
		}

		public class 基础信息_数据岗位Row : DataRow
		{
			private 基础信息_数据岗位DataTable table基础信息_数据岗位;

			internal 基础信息_数据岗位Row(DataRowBuilder rb) : base(rb)
			{
				this.table基础信息_数据岗位 = ((基础信息_数据岗位DataTable)(this.Table));
			}

			public int 行列标志
			{
				get
				{
					return ((int)(this[this.table基础信息_数据岗位.行列标志Column]));
				}
				set
				{
					this[this.table基础信息_数据岗位.行列标志Column] = value;
				}
			}

			/// <summary>
			/// Reading this property or 岗位编号 while the cell holds DBNull throws
			/// InvalidCastException. Check the column with IsNull first.
			/// </summary>
			public Guid 自动编号
			{
				get
				{
					return ((Guid)(this[this.table基础信息_数据岗位.自动编号Column]));
				}
				set
				{
					this[this.table基础信息_数据岗位.自动编号Column] = value;
				}
			}

			public string 岗位编号
			{
				get
				{
					return ((string)(this[this.table基础信息_数据岗位.岗位编号Column]));
				}
				set
				{
					this[this.table基础信息_数据岗位.岗位编号Column] = value;
				}
			}
		}
	}
}
