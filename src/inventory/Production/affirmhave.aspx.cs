namespace brametra.inventory.Production{using global::System;using global::System.Collections;using global::System.Data;using global::System.Drawing;using global::System.Web;using global::System.Web.UI.WebControls;using global::System.Web.UI.HtmlControls;using global::System.Text;using global::Microsoft.Web.UI.WebControls;using global::Microsoft.Web.UI;using global::brametra.CommonUtility.BelvodexClass;//设计版本相关参数类
/// <summary>
/// 库存管理/委外确认入库
/// </summary>
public class affirmhave : System.Web.UI.Page
{

	/// <summary>
	/// This page has no controls or logic yet. Loading it renders only its markup.
	/// </summary>
	private void Page_Load(object sender, System.EventArgs e)
	{
		
	}

	/// <summary>
	/// InitializeComponent must run before base.OnInit so the Load handler is attached before the
	/// Load event fires.
	/// </summary>
	protected override void OnInit(EventArgs e)
	{
		//
		// CODEGEN: This call is required by the ASP.NET Web Form Designer.
		//
		InitializeComponent();
		base.OnInit(e);
	}
		
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{    
		this.Load += new System.EventHandler(this.Page_Load);
	}
}
}
