/*
 * Plans replenishment for one item by marking every existing supply as surplus, netting
 * requirements against on-hand stock only, and giving each requirement still short its own planned
 * supply row sized by lot rules. Each planned order is logged in 计划管理_供需子表 and exploded into
 * demand rows for matching BOM children in 计划管理_预测需求. RequireRows and Container must be set before
 * Init and StartCalculate, and _lastmps numbers the generated 审核单号 values.
 */
using System;
using System.Data;

namespace brametra.CommonUtility.BelvodexClass
{
	/// <summary>
	/// 这是采购件的计划引擎
	/// </summary>
	public class MrpSiBom
	{
		#region =================变量声明==================
		private int _lastmps;
		private string _part;					//物料编号
		private int _llc;						//低位代码
		private double _batchqty;				//结构批量
		private double _onhand;					//现有量
		private double _safqty;					//安全库存
		private string _police;					//供需政策	0采购件 1产品件
		private string _merge;					//是否合并
		private string _mpsok;					//MPS件
		private string _rounded;				//切除尾数
		private double _minqty;					//最小订货量
		private double _mutqty;					//供应倍数
		private int _varbase;					//变动基数
		private int _duration;					//变动提前期
		private int _lead;						//固定提前期
		private string _type;					//类型
		private double _maxperiod;				//最大供应并联期间
		private double _maxqty;					//最大订货量
		private double _pofact;					//采购/库存比
		private string _bypass;					//传递
		private DataSet _container;				//数据仓库
		//以下部位主角戏份
		private DataRow[] requirerows;
		private DataRow[] supplyrows;
		/// <summary>
		/// Left by CalByOnhand at the first requirement that stock could not fully cover.
		/// </summary>
		private int pointreq=0;
		#endregion

		//这个属性智能父类引用
		public int LastMps
		{
			get{return _lastmps;}
			set{_lastmps=value;}
		}
		#region =================引用更替==================
		public DataSet Container
		{
			get{return _container;}
			set{_container=value;}
		}
		public DataRow[] RequireRows
		{
			get{return requirerows;}
			set{requirerows=value;}
		}
		public DataRow[] SupplyRows
		{
			get{return supplyrows;}
			set{supplyrows=value;}
		}
		#endregion


		/// <summary>
		/// 物料规划参数初始化
		/// </summary>
		public void Init(DataRow Row)
		{
			_part=Convert.ToString(Row["物料编号"]);
			_llc=Convert.ToInt32(Row["低位代码"]);
			// A null or zero 结构批量 and a null or zero 供应倍数 default to 1, because both serve as
			// divisors.
			_batchqty=(typeof(System.DBNull)==Row["结构批量"].GetType()||Row["结构批量"].Equals(0))?1:Convert.ToDouble(Row["结构批量"]);
			_onhand=(typeof(System.DBNull)==Row["现有量"].GetType())?0:Convert.ToDouble(Row["现有量"]);
			_safqty=(typeof(System.DBNull)==Row["安全库存"].GetType())?0:Convert.ToDouble(Row["安全库存"]);
			_police=Convert.ToString(Row["供需政策"]);
			_merge=Convert.ToString(Row["是否合并"]);
			_mpsok=Convert.ToString(Row["MPS件"]);
			_rounded=Convert.ToString(Row["切除尾数"]);
			_minqty=(typeof(System.DBNull)==Row["最小订货量"].GetType())?1:Convert.ToDouble(Row["最小订货量"]);
			_mutqty=(typeof(System.DBNull)==Row["供应倍数"].GetType()||Convert.ToDouble(Row["供应倍数"])==0)?1:Convert.ToDouble(Row["供应倍数"]);
			_varbase=(typeof(System.DBNull)==Row["变动基数"].GetType()||Row["变动基数"].Equals(0))?1:Convert.ToInt32(Row["变动基数"]);
			_duration=(typeof(System.DBNull)==Row["变动提前期"].GetType())?0:Convert.ToInt32(Row["变动提前期"]);
			_lead=(typeof(System.DBNull)==Row["固定提前期"].GetType())?0:Convert.ToInt32(Row["固定提前期"]);
			_type=Convert.ToString(Row["类型"]);
			_maxperiod=(typeof(System.DBNull)==Row["供应期间"].GetType())?0:Convert.ToDouble(Row["供应期间"]);
			_maxqty=(typeof(System.DBNull)==Row["最大订货量"].GetType())?999999:Convert.ToDouble(Row["最大订货量"]);
			_pofact=Convert.ToDouble(Row["采购库存比"]);
			_bypass=Convert.ToString(Row["传递"]);

			foreach(DataRow tmpRow in requirerows)
			{
				tmpRow["MPS件"]=_mpsok;
				tmpRow["低位代码"]=_llc;
			}
		}

		public void StartCalculate()
		{
			// Existing supplies are not matched to requirements here. Each is marked wholly
			// surplus through a negative 重规划量.
			foreach(DataRow tmpRow in supplyrows)
			{
				tmpRow["重规划量"]=-Convert.ToDouble(tmpRow["令单余量"]);
			}
			//--------------------------------计算库存，计算完成之后Req结存就是真正的需求以供DoPlanSupply调用
			CalByOnhand();	
			//判断需求的结存剩余量是否大于0，大于0则本层无可供应，需要送到下层产品件
			//----------------------------------------------------------------
			foreach(DataRow tmpRow in requirerows)
			{
				// This loop visits every requirement. Rows that stock covered hold 0 and are
				// skipped, while rows past the point where CalByOnhand stopped keep their original
				// 结存量 and are planned in full.
				if(Convert.ToDouble(tmpRow["结存量"])>0)
				{
					DoPlanSupply(tmpRow);
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算库存
		/// </summary>
		private void CalByOnhand()
		{
			// Consumes stock in array order while keeping safety stock. The first row it cannot
			// cover gets need minus stock plus safety: for example, need 40, stock 30 and safety
			// 10 give 20. The pass then stops.
			while(pointreq<requirerows.Length)
			{
				double needqty=Convert.ToDouble(requirerows[pointreq]["结存量"]);
				if((_onhand-needqty-_safqty)>=0)
				{
					requirerows[pointreq]["结存量"]=0;
					_onhand=_onhand-needqty;
					pointreq++;
				}
				else
				{
					requirerows[pointreq]["结存量"]=needqty-_onhand+_safqty;;
					_onhand=0;
					return;
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算传递单号
		/// 调用：计划产品和计划产品下层格式有所不同，故只在采购件中实现
		/// </summary>
		/// <param name="Row"></param>
		private void DoPlanSupply(DataRow Row)
		{
			double packqty;
			double reqqty=Convert.ToDouble(Row["结存量"]);
			// Each short row gets its own order. The need is raised to the minimum, rounded up to
			// a multiple of 供应倍数 (need 12 with multiple 5 gives 15), capped at 最大订货量, and rounded
			// to a whole number when 切除尾数 is "Y".
			reqqty=reqqty<_minqty?_minqty:reqqty;
			reqqty=Convert.ToDouble(Math.Ceiling(Convert.ToDouble(reqqty/_mutqty)))*_mutqty;
			reqqty=reqqty>_maxqty?_maxqty:reqqty;		//max > min
			reqqty=_rounded.Equals("Y")?Math.Round(reqqty,0):reqqty;
			packqty=Convert.ToDouble(_lead+Convert.ToInt32(reqqty/_varbase)*_duration);

			DataRow newRow=_container.Tables["计划管理_预测供应"].NewRow();
			newRow["物料编号"]=Row["物料编号"];
			newRow["供需日期"]=Row["供需日期"];
			newRow["优先级别"]=0;
			newRow["令单形态"]="4";
			newRow["预测单号"]=Row["预测单号"];
			newRow["行号"]=Row["预测行号"];
			newRow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');
			_lastmps++;
			newRow["审核行号"]=1;
			newRow["产品配制"]=Row["产品配制"];
			newRow["低位代码"]=99-_llc;
			newRow["审核日期"]=DateWork(Convert.ToDateTime(Row["供需日期"]).AddDays(-packqty));
			newRow["MPS件"]=_mpsok;
			newRow["截止日期"]="1900-1-1";
			newRow["令单余量"]=reqqty;
			newRow["毛需求量"]=0;
			newRow["净需求量"]=0;
			newRow["重规划日"]="1900-1-1";
			newRow["重规划量"]=0;
			newRow["备注"]="MRP";
			newRow["令单原量"]=reqqty;
			newRow["预约数量"]=0;
			_container.Tables["计划管理_预测供应"].Rows.Add(newRow);

			RecSupReqRealtion(Row,newRow);	//反向记录供需子表

			// Every planned order is exploded into child demand.
			GetChildRows(newRow);
		}
		/// <summary>
		/// 采购件的计划引擎之日期向前回溯工作日
		/// </summary>
		/// <param name="NeedDate"></param>
		private DateTime DateWork(DateTime NeedDate)
		{
			// A date on or before today returns at once, which ends the recursion. A later date is
			// kept only if 基础信息_工厂日历 has a row with that 公历日期. Otherwise the search repeats one
			// day earlier, so it lands on the nearest earlier listed day, or on today if there is
			// none.
			if(NeedDate.Date.CompareTo(DateTime.Today)<=0)
			{
				return NeedDate;
			}
			else
			{
				string Filter="公历日期 = #"+NeedDate.ToShortDateString()+"#";
				DataRow[] listRow=_container.Tables["基础信息_工厂日历"].Select(Filter);
				if(listRow.Length!=0)
				{
					return NeedDate;
				}
				else
				{
					NeedDate=NeedDate.AddDays(-1);
					return DateWork(NeedDate);
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之计算产生产品件需求
		/// </summary>
		private void GetChildRows(DataRow newRow)
		{
			double parentQty=Convert.ToDouble(newRow["令单余量"]);
			// All BOM lines of the parent are read and then filtered by BlurCompare. A line with a
			// blank 产品配制 matches any order, while a configured line needs every configuration
			// token of the order.
			string filter=string.Format("父项编号='{0}'",Convert.ToString(newRow["物料编号"]));
			DataRow[] childRows=_container.Tables["产品结构_结构计算"].Select(filter);
			DateTime dateEffe,dateInvfe,reqDate;
			double useQty;
			foreach(DataRow tmpRow in childRows)
			{
				dateEffe=Convert.ToDateTime(tmpRow["生效日期"]);
				dateInvfe=Convert.ToDateTime(tmpRow["失效日期"]);
				reqDate=Convert.ToDateTime(newRow["供需日期"]);
				useQty=Convert.ToDouble(tmpRow["使用数量"]);
				if(BlurCompare(Convert.ToString(newRow["产品配制"]),Convert.ToString(tmpRow["产品配制"]))
					&& reqDate.CompareTo(dateEffe)>=0 
					&& reqDate.CompareTo(dateInvfe)<=0)
				{
					DataRow ReqRow=_container.Tables["计划管理_预测需求"].NewRow();
					ReqRow["物料编号"]=tmpRow["子项编号"];
					// Child demand is due on the parent's 审核日期. Its quantity is the order quantity
					// times 使用数量 over 结构批量, e.g. 15 x 2 / 1 = 30.
					ReqRow["供需日期"]=newRow["审核日期"];
					ReqRow["优先级别"]=0;
					ReqRow["令单形态"]="9";
					ReqRow["预测单号"]=newRow["预测单号"];
					ReqRow["预测行号"]=newRow["行号"];
					ReqRow["产品配制"]=newRow["产品配制"];
					ReqRow["审核单号"]=newRow["审核单号"];
					ReqRow["审核行号"]=newRow["审核行号"];
					ReqRow["低位代码"]=System.DBNull.Value;
					ReqRow["审核日期"]="1900-1-1";
					ReqRow["MPS件"]=null;
					ReqRow["截止日期"]="1900-1-1";
					ReqRow["令单余量"]=parentQty*useQty/_batchqty;
					ReqRow["毛需求量"]=0;
					ReqRow["净需求量"]=0;
					ReqRow["重规划日"]="1900-1-1";
					ReqRow["重规划量"]=0;
					ReqRow["备注"]="MRP";
					ReqRow["令单原量"]=parentQty*useQty/_batchqty;
					ReqRow["分配数量"]=0;
					ReqRow["物料编号2"]="******";
					ReqRow["供需日期2"]="2099-12-31";
					ReqRow["令单形态2"]="9";
					ReqRow["结存量"]=parentQty*useQty/_batchqty;
					_container.Tables["计划管理_预测需求"].Rows.Add(ReqRow);
				}
			}
		}
		/// <summary>
		/// 采购件的计划引擎之供需关系记录
		/// </summary>
		private void RecSupReqRealtion(DataRow ReqRow,DataRow SupRow)
		{
			DataRow relRow=_container.Tables["计划管理_供需子表"].NewRow();
			relRow["审核单号"]=SupRow["审核单号"];
			relRow["审核行号"]=SupRow["审核行号"];
			// A requirement whose 令单形态 equals "9" is linked by the 审核单号 and 审核行号 that created it;
			// any other requirement is linked by its forecast number and line.
			relRow["预测单号"]=ReqRow["令单形态"].Equals("9")?ReqRow["审核单号"]:ReqRow["预测单号"];
			relRow["行号"]=ReqRow["令单形态"].Equals("9")?ReqRow["审核行号"]:ReqRow["预测行号"];
			relRow["物料编号"]=_part;							//是重新计划的物料，而不是父项
			relRow["完工日期"]=ReqRow["供需日期"];
			// A supply whose 令单形态 equals "4" records the requirement's remaining 结存量; any other
			// supply records its own 令单余量.
			relRow["数量"]=SupRow["令单形态"].Equals("4")?ReqRow["结存量"]:SupRow["令单余量"];
			relRow["需求类型"]=ReqRow["令单形态"];
			relRow["供应类型"]=SupRow["令单形态"];
			relRow["MPS件"]=_mpsok;
			_container.Tables["计划管理_供需子表"].Rows.Add(relRow);
		}
		/// <summary>
		/// 配置件的计划引擎匹配:以strSource为开的产品配制去匹配strContainer可接受的产品配制
		/// </summary>
		/// <param name="strSource"></param>
		/// <param name="strContainer"></param>
		/// <returns></returns>
		private bool BlurCompare(string strSource,string strContainer)
		{
			// An empty accepted list matches anything. Otherwise an empty source fails, and every
			// trimmed, comma-separated source token must appear among the accepted tokens. For
			// example, "A, B" against "B,A,C" is true and "A,D" is false.
			if(strContainer.Trim()=="")
			{
				return true;
			}
			if(strSource.Trim()=="")
			{
				return false;
			}
			string[] range1=strSource.Split(',');
			string[] range2=strContainer.Split(',');
			System.Collections.ArrayList range=new System.Collections.ArrayList();
			foreach(string tmpString in range2)
			{
				range.Add(tmpString.Trim());
			}
			foreach(string tmpString in range1)
			{
				if(!range.Contains(tmpString.Trim()))
				{
					return false;
				}
			}
			return true;
		}
		#region =================我不是计划=计划是我！！！========
		public MrpSiBom()
		{}
		#endregion
	}
}
