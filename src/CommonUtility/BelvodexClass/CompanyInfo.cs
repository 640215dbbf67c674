/*
 * Loads every row of the company information table into a DataTable on construction, using the
 * BrametraSqlConnectionString app setting, and serves single fields from the first row.
 */
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// CompanyInfo 的摘要说明。
	/// </summary>
	public class CompanyInfo
	{
		/// <summary>
		/// 企业基本信息保存的Table
		/// </summary>
		public DataTable infoTable=new DataTable();
		/// <summary>
		/// 公司信息类的构造方法，在这里得到企业信息。
		/// </summary>
		public CompanyInfo()
		{
			string sql = "SELECT * FROM 基础信息_企业信息";
			SqlConnection MyConnection = new SqlConnection(ConfigurationSettings.AppSettings["BrametraSqlConnectionString"]);
			SqlDataAdapter MyCommand = new SqlDataAdapter(sql,MyConnection); 
			MyCommand.Fill(infoTable);	
		}
		/// <summary>
		/// 得到企业名称或邮编等，具体信息在构造方法中。
		/// </summary>
		/// <param name="FieldName">请求的栏位的名称。</param>
		/// <returns></returns>
		public  object GetInfo(string FieldName)
		{
			// An empty table returns null, and a field name that is not in the table throws
			// ArgumentException.
			if(this.infoTable.Rows.Count>0)
			{
				return this.infoTable.Rows[0][FieldName];
			}
			return null;
		}
	}
}
