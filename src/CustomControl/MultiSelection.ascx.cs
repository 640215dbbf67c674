/*
 * A two-list picker: Initialize fills the left list with every candidate not already chosen and
 * the right list with the chosen texts, four buttons move selected or all items between the lists,
 * and GetRightItemText reads the right list back as strings. Page_Load attaches the button
 * handlers on every request, because event wiring is not kept across postbacks. Initialize only
 * appends, so calling it on lists that already hold items adds duplicates.
 */
namespace brametra.CustomControl{
	using System;
	using System.Web;
	using System.Web.Security;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		MultiSelection 的摘要说明。
	/// </summary>
	public abstract class MultiSelection : System.Web.UI.UserControl{
		protected System.Web.UI.WebControls.ListBox lstbxLeft;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.Button btnAddAll;
		protected System.Web.UI.WebControls.ListBox lstbxRight;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.Button btnRemoveAll;
		protected System.Web.UI.WebControls.Button btnRemove;
		
		// 属性
		protected string _sLeftHeader = "所有列";
		public virtual string LeftHeader{
			// 左边头返回内容
			get{ return _sLeftHeader; }
			// 左边头设置内容
			set{_sLeftHeader = value;}
		}
		protected string _sRightHeader = "显示列";
		public virtual string RightHeader{
			// 右边头返回内容
			get{ return _sRightHeader; }
			// 右边头设置内容
			set{_sRightHeader = value;}
		}

		private void Page_Load(object sender, System.EventArgs e){
            btnAdd.Click    += new EventHandler(btnAdd_Click);
            btnAddAll.Click += new EventHandler(btnAddAll_Click);
            btnRemove.Click += new EventHandler(btnRemove_Click);
            btnRemoveAll.Click += new EventHandler(btnRemoveAll_Click);
		}
		/// <summary>
		/// arr_sAllItemText must not be null, since the foreach would throw. A null right array
		/// means nothing is chosen yet. Example: all {A,B,C} and right {B} give left A, C and right
		/// B. Right-side texts missing from the full list are still added to the right.
		/// </summary>
		public void Initialize(string[] arr_sAllItemText, string[] arr_sRightItemText){
			// 如果右边已经存在，就在左边显示中排除
			foreach(string sItemText in arr_sAllItemText){
				if(arr_sRightItemText == null || Array.IndexOf(arr_sRightItemText,sItemText)==-1){
					lstbxLeft.Items.Add(sItemText);
				}
			}
			if(arr_sRightItemText!=null){
				foreach(string sItemText in arr_sRightItemText){
					lstbxRight.Items.Add(sItemText);
				}
			}
		}
		/// <summary>
		/// Moves each selected left item to the end of the right list. The ListItem object itself
		/// is added, so it keeps its Selected flag.
		/// </summary>
		private void btnAdd_Click(object sender, System.EventArgs e){
			for(int i = 0 ; i < lstbxLeft.Items.Count ; i++){
				if(lstbxLeft.Items[i].Selected){
					lstbxRight.Items.Add(lstbxLeft.Items[i]);
					lstbxLeft.Items.RemoveAt(i);
					// 移动idx
					i--;
				}
			}
		}
		private void btnAddAll_Click(object sender, System.EventArgs e){
			// The index stays 0: each RemoveAt pulls the next item into slot 0, and the loop ends
			// when the list is empty.
			for(int i = 0 ; i < lstbxLeft.Items.Count ; /*NOP*/){
				lstbxRight.Items.Add(lstbxLeft.Items[i]);
				lstbxLeft.Items.RemoveAt(i);
			}
		}
		private void btnRemoveAll_Click(object sender, System.EventArgs e){
			// Same fixed-index drain as the add-all handler, in the opposite direction.
			for(int i = 0 ; i < lstbxRight.Items.Count ; /*NOP*/){
				lstbxLeft.Items.Add(lstbxRight.Items[i]);
				lstbxRight.Items.RemoveAt(i);
			}
		}
		/// <summary>
		/// Mirror of btnAdd_Click, including the step back after each removal.
		/// </summary>
		private void btnRemove_Click(object sender, System.EventArgs e){
			for(int i = 0 ; i < lstbxRight.Items.Count ; i++){
				if(lstbxRight.Items[i].Selected){
					lstbxLeft.Items.Add(lstbxRight.Items[i]);
					lstbxRight.Items.RemoveAt(i);
					// 移动idx
					i--;
				}
			}
		}
		/// <summary>
		/// Returns the texts in display order, and an empty array when the right list is empty.
		/// </summary>
		public string[] GetRightItemText(){
			string[] arr_sItemText = new string[lstbxRight.Items.Count];
			for(int i=0; i<lstbxRight.Items.Count;i++){
				arr_sItemText[i] = lstbxRight.Items[i].Text;
			}
			return arr_sItemText;
		}
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e){
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器 
		/// 修改此方法的内容。
		/// </summary>
		private void InitializeComponent(){    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
