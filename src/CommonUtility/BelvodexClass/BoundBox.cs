/*
 * Base user control for the popup windows that a BoxColumn cell opens on double-click.
 * Initialization hooks the Load handler, which attaches the BoxColumn.htc client behavior to the
 * derived control's text box. Derived classes supply txtBoundItem and the row and column
 * positions.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 所有DataGrid中BoxColumn左键双击时创建的窗口的基类。
	/// </summary>
	public abstract class BoundBox:System.Web.UI.UserControl
	{
		protected TextBox txtBoundItem;
		protected string _ColName;
		/// <summary>
		/// Both positions start at -1 and have no setter, so they stay -1 unless a derived class
		/// assigns these protected fields.
		/// </summary>
		protected int rowIndex = -1;
		protected int colIndex = -1;
		
		/// <summary>
		/// 填充绑定的列的名称。
		/// </summary>
		public string ColumnName
		{
			get{return _ColName;}
			set{_ColName = value;}
		}
		/// <summary>
		/// 行号
		/// </summary>
		public int RowIndex
		{
			get {return rowIndex;}
		}
		/// <summary>
		/// 列号
		/// </summary>
		public int ColIndex
		{
			get {return colIndex;}
		}
		private void Page_Load(object sender, System.EventArgs e)
		{
			txtBoundItem.Style.Add("behavior","url(" + this.Request.ApplicationPath + "/CommonUtility/BelvodexClass/BoxColumn.htc)");	
		}
		private void cbBoundItem_DataBinding(object sender, System.EventArgs e)
		{
			txtBoundItem.Text = (string)DataBinder.Eval(((DataGridItem)NamingContainer).DataItem, _ColName);
		}
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
