using System.ComponentModel;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;

namespace brametra.inventory.print
{
	/// <summary>
	/// Summary description for trackA.
	/// </summary>
	public class trackA : ReportClass
	{
		public trackA()
		{
		}

		// 属性
		public override string ResourceName
		{
			get 
			{ 
				return "trackA.rpt"; 
			}
			set 
			{
				// 无法设置资源名称
			}
		}
	}
}
