/*
 * Fills Literal1, on the first request only, with five fixed read-only caption boxes; the class
 * holds no other logic. The captions are absolutely positioned and arranged in two columns. On
 * postbacks the literal keeps its text through view state, so it is not rebuilt. The declared text
 * boxes and label are only fields here: nothing in this class reads or fills them. OnInit attaches
 * Page_Load before base.OnInit runs.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace brametra.Purchase.Petition
{
	/// <summary>
 /// create_remark_frame 的摘要说明。
 /// </summary>
	public class create_remark_frame : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.TextBox txtDepartmentCode;
		protected System.Web.UI.WebControls.TextBox txtStockPerson;
		protected System.Web.UI.WebControls.TextBox txtStockNum;
		protected System.Web.UI.WebControls.TextBox txtStockData;
		protected System.Web.UI.WebControls.TextBox txtPrePrefix;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected System.Web.UI.WebControls.Literal Literal1;
	
		/// <summary>
		/// Builds one string of five INPUT tags that share the same border, font and size styles.
		/// They differ only in z-index, LEFT/TOP offset and caption value. Three sit at LEFT 10px
		/// and two at LEFT 245px, roughly 30px apart vertically.
		/// </summary>
		private void SetLiterial()
		{
			string s;
			s=@"<INPUT style=""BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 101; LEFT: 245px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 12px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center"" readOnly type=""text"" size=""7"" value=""请购单号"">";
			s=s+@"<INPUT style=""BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 102; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 9px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center"" readOnly type=""text"" size=""7"" value=""预设前缀"">";
			s=s+@"<INPUT style=""BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 103; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 38px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center"" readOnly type=""text"" size=""7"" value=""请购日期"">";
			s=s+@"<INPUT style=""BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 104; LEFT: 245px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 37px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center"" readOnly type=""text"" size=""7"" value=""请购人"">";
			s=s+@"<INPUT style=""BORDER-RIGHT: teal 1px solid; BORDER-TOP: teal 1px solid; FONT-SIZE: 9pt; Z-INDEX: 105; LEFT: 10px; VERTICAL-ALIGN: baseline; BORDER-LEFT: teal 1px solid; WIDTH: 78px; CURSOR: default; BORDER-BOTTOM: teal 1px solid; POSITION: absolute; TOP: 68px; HEIGHT: 19px; BACKGROUND-COLOR: transparent; TEXT-ALIGN: center"" readOnly type=""text"" size=""7"" value=""部门代号"">";
			// The Literal writes this text into the page as markup, so the tags appear as real
			// input boxes.
			this.Literal1.Text=s;
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Only the first GET builds the captions. A postback relies on the Literal's view
			// state to keep them.
			if(!this.IsPostBack)
			{
				this.SetLiterial();
			}
		}

		protected override void OnInit( System.EventArgs e )
		{

			// The Load handler is attached before base.OnInit raises Init, so it is in place long
			// before Load fires.
			InitializeComponent();
			base.OnInit( e );

		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
