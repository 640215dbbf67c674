/*
 * Web service that fills in missing pairwise relations between option codes. GetEncodeRule_FLBH
 * turns a digit-string rule into cumulative code lengths per level. ReNewOption uses those lengths
 * to pick the prefixes, then child codes of full length under each prefix, and inserts a relation
 * row for every ordered pair that lacks one, with a relation value derived from default relations.
 * sqlConnection1 is opened and closed around each command, and one SqlCommand is reused with its
 * parameters carried between statements.
 */
namespace EvtaRia{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Data.SqlClient;
	using System.Web;
	using System.Web.Services;
	using System.Configuration;

	/// <summary>
	/// RenewOption 的摘要说明。
	/// </summary>
	public class RenewOption : System.Web.Services.WebService{
		/// <summary>
		/// Row i holds [0] the digit count of level i and [1] the total code length through level
		/// i, with row 0 all zeros. Example: rule "2233" gives (0,0),(2,2),(2,4),(3,7),(3,10), so
		/// Length-1, Length-2 and Length-3 give 10, 7 and 4.
		/// </summary>
		protected int[][] arrEncodeRule;
		SqlConnection sqlConnection1=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		SqlConnection sqlConnection2=new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
		//补充选项关系的Web服务方法
		[WebMethod]
		public string RenewOptionServices(int i){
			if(ReNewOption()==1){
				return "补充选项关系结束！";
			}
			return "补充选项关系失败！";
		}

		public RenewOption(){
			//CODEGEN: 该调用是 ASP.NET Web 服务设计器所必需的
			InitializeComponent();
		}

		#region Web 服务设计器生成的代码
		
		//Web 服务设计器所必需的
		private System.ComponentModel.IContainer components = null;
				
		// 该方法是无法修改的，请使用代码编辑器修改
		// 此方法的内容
		private void InitializeComponent(){
		}

		//清理所有正在使用的资源。
		protected override void Dispose( bool disposing ){
			//如果需要，清理磁盘资源
			if(disposing && components != null){
				components.Dispose();
			}
			base.Dispose(disposing);		
		}
		
		#endregion

		//补充选项关系列表函数		
		private int ReNewOption(){
			GetEncodeRule_FLBH();
			ArrayList arratr=new ArrayList();
			SqlCommand com=new SqlCommand();
			//从选项编号表中找出在编码规则表中特征选项值中的数据
			com.CommandText = "select 选项编号 from 特征选项_选项编号 where len(选项编号)='" + arrEncodeRule[arrEncodeRule.Length-3][1] + "'";
			com.Connection =sqlConnection1;
			sqlConnection1.Open();
			SqlDataReader dataread = com.ExecuteReader();			
			while(dataread.Read()){
				arratr.Add(dataread[0].ToString().Trim());
			}
			dataread.Close();
			sqlConnection1.Close();			
			arratr.TrimToSize();
			if(arratr.Count==0){return -1;}
			
			for(int i=0;i<arratr.Count;i++){
				ArrayList arratr1=new ArrayList();
				ArrayList arratr2=new ArrayList();
				// arratr2 runs parallel to arratr1. A blank default becomes "Null" so both lists
				// keep the same indexes.
				com.CommandText = "select 选项编号,默认关系 from 特征选项_选项编号 where len(选项编号)='" 
					+ arrEncodeRule[arrEncodeRule.Length-1][1] 
					+ "' and  选项编号 like @prefix";
				com.Parameters.Clear();
				com.Parameters.Add(new SqlParameter("@prefix", ((String)arratr[i]).Trim() + "%"));
				com.Connection =sqlConnection1;
				sqlConnection1.Open();
				dataread = com.ExecuteReader();			
				while(dataread.Read()){
					arratr1.Add(dataread[0].ToString().Trim());
					if(dataread[1].ToString().Trim()!=""){
					arratr2.Add(dataread[1].ToString().Trim());
					}
					else{
					arratr2.Add("Null");
					}
				}
				dataread.Close();
				sqlConnection1.Close();
				arratr1.TrimToSize();
				arratr2.TrimToSize();
				if(arratr1.Count!=0){
					for(int j=0;j<arratr1.Count;j++){					
						string flbh=((String)arratr1[j]).Trim();
						//寻找符合条件的选项
						for(int k=0;k<arratr1.Count;k++){
							bool ck=false;
							if(flbh!=((String)arratr1[k]).Trim()){
								com.CommandText="select 选中选项,相关选项  from 特征选项_选项关系  where 选中选项=@selected and  相关选项=@related";
								com.Parameters.Clear();
								com.Parameters.Add(new SqlParameter("@selected", flbh));
								com.Parameters.Add(new SqlParameter("@related", ((String)arratr1[k]).Trim()));
								com.Connection =sqlConnection1;
								sqlConnection1.Open();
								dataread = com.ExecuteReader();			
								if(dataread.Read()){
									ck=true;
								}
								dataread.Close();
								sqlConnection1.Close();
								if(ck==false){
									//在选项关系表中补充选项关系								
									string strgx=((String)arratr2[j]).Trim();		
									GetEncodeRule_FLBH();
									//如果两个选项的父亲选项相同，则补充选项关系的默认关系为：不共存
									if(flbh.Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1])
										==((String)arratr1[k]).Trim().Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1])){
											strgx.Remove(0,strgx.Length);
											strgx="False";
									}
									//如果两个选项的父亲选项不同，选中选项的父亲的默认关系为不共存，则补充选项关系的默认关系为：不共存
									if(flbh.Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1])
										!=((String)arratr1[k]).Trim().Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1])){								
										// @parent holds the selected option's parent code, so this
										// reads that parent's default relation.
										com.Connection =sqlConnection1;
										sqlConnection1.Open();
										com.CommandText="select 默认关系 from 特征选项_选项编号 where (选项编号)=@parent";
										// Parameters are not cleared here, so @selected and
										// @related from the existence check stay in the
										// collection. The insert below depends on them.
										com.Parameters.Add(new SqlParameter("@parent", flbh.Substring(0,arrEncodeRule[arrEncodeRule.Length-2][1])));
										dataread = com.ExecuteReader();			
										if (dataread.Read()){
											if (dataread[0].ToString().Trim()=="False"){
												strgx.Remove(0,strgx.Length);
												strgx="False";
											}
										}
										dataread.Close();
										sqlConnection1.Close();
									}														
									//补充选项关系
									com.Connection =sqlConnection1;
									sqlConnection1.Open();
									// "Null" inserts without a relation value, "False" stores 0,
									// and "True" stores 1.
									if(strgx=="Null"){
										com.CommandText = "insert into 特征选项_选项关系(选中选项,相关选项) " +
											"values (@selected,@related)";									
									}
									if(strgx=="False"){
										com.CommandText = "insert into 特征选项_选项关系(选中选项,相关选项,选项关系) " +
											"values (@selected,@related," + 0 + ")";
									}
									if(strgx=="True"){
										com.CommandText = "insert into 特征选项_选项关系(选中选项,相关选项,选项关系) " +
											"values (@selected,@related," + 1 + ")";
									}
									// One failed insert aborts the whole run with -1. Rows already
									// inserted stay, since no transaction wraps them.
									try{
										com.ExecuteNonQuery();
									}
									catch{ 
										sqlConnection1.Close();
										return -1;
									}
									sqlConnection1.Close();
								}
								
							}
						}
					}
				}
			}						
			return 1;
		}
		/// <summary>
		/// Closes the connection first so Open does not throw if it was left open. When no
		/// parameter row is found, strRule stays empty and the array holds only the zero row.
		/// </summary>
		private void GetEncodeRule_FLBH(){
			string strRule="";
			sqlConnection1.Close();
			SqlCommand cmm=new SqlCommand();
			cmm.Connection=sqlConnection1;
			cmm.CommandText="Select  设置值  from  系统数据_参数规则  where  (参数编号='234')";
			sqlConnection1.Open();
			SqlDataReader dr=cmm.ExecuteReader();
			if (dr.Read()){
				strRule=dr[0].ToString();
			}

			arrEncodeRule=new int[strRule.Length+1][];
			for (int i=0; i<strRule.Length+1; i++){
				arrEncodeRule[i]=new int[2];
			}
			// 0为特殊层级
			arrEncodeRule[0][0] = 0;
			arrEncodeRule[0][1] = 0;
			for (int i=1; i<strRule.Length+1; i++){
				// Converts a digit character to its value, for example '3' - '0' = 3.
				arrEncodeRule[i][0]=strRule[i-1] - '0';
				arrEncodeRule[i][1]=arrEncodeRule[i-1][1]+arrEncodeRule[i][0];
			}
			dr.Close();
			sqlConnection1.Close();
		}
	}
}
