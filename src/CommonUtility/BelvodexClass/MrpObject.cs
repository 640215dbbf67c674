/*
 * Nets one part's requirements against on-hand stock and then against existing supply orders,
 * pegging each order to the requirement it serves and marking unneeded orders for cancellation.
 * Calls are expected in this order: InitDataSet, InitParameters, InitRows, CalNetByOnhand,
 * CalNetByOrder. _pr and _ps index the next requirement and next order and carry progress from one
 * call to the next. Each pegging writes a link row into 计划管理_供需子表 of the shared DataSet.
 */
using System;

using System.Collections;

using System.Data;



using brametra.CommonUtility.BelvodexClass;

namespace brametra.CommonUtility.BelvodexClass

{

	/// <summary>

	/// Summary description for MrpObject.

	/// </summary>

	public class MrpObject

	{

		private int _lastmps=0;

		public int LastMps

		{

			get {return _lastmps;}

			set {_lastmps=value;}

		}



		private string _part;

		private int _llc;

		private decimal _batchqty;

		private decimal _onhand;

		private decimal _safqty;

		private string _police;

		private string _merge;

		private string _mpsok;

		private string _rounded;

		private string _confect;

		private decimal _minqty;

		private decimal _mutqty;

		private int _varbase;

		private int _duration;

		private int _lead;

		private string _type;

		private int _maxperiod;

		private decimal _maxqty;

		private decimal _pofact;

		private string _bypass;



		private DataSet container;

		private DataRow[] requirerows,orderrows;

		private Queue requirequeue,orderqueue;



		private DateTime _date;

		private int _pr;

		private int _ps;



		/// <summary>

		/// 初始化物料对象参数

		/// </summary>

		/// <param name="Row">物料主文件记录</param>

		public void InitParameters(DataRow Row)

		{

			// Direct casts need exact column types; a DBNull or a differently typed value throws
			// InvalidCastException.
			_part = (string)Row["物料编号"];

			_llc = (int)Row["低位代码"];

			_batchqty = (decimal)Row["结构批量"];

			_onhand = (decimal)Row["现有量"];

			_safqty = (decimal)Row["安全库存"];

			_police = (string)Row["供需政策"];

			_merge = (string)Row["是否合并"];

			_mpsok = (string)Row["MPS件"];

			_rounded = (string)Row["切除尾数"];

			_confect = (string)Row["产品配制"];

			_minqty = (decimal)Row["最小订货量"];

			_mutqty = (decimal)Row["供应倍数"];

			_varbase = (int)Row["变动基数"];

			_duration = (int)Row["变动提前期"];

			_lead = (int)Row["固定提前期"];

			_type = (string)Row["类型"];

			_maxperiod = (int)Row["供应期间"];

			_maxqty = (decimal)Row["最大订货量"];

			_pofact = (decimal)Row["采购库存比"];

			_bypass = (string)Row["传递"];

		}



		/// <summary>

		/// 初始化数据集

		/// </summary>

		/// <param name="theDataSet">数据集</param>

		public void InitDataSet(DataSet theDataSet)

		{

			container=theDataSet;

			// Makes string comparisons in Select on this DataSet case-sensitive.
			container.CaseSensitive=true;

		}

		

		/// <summary>

		/// 初始化需求和供应令单行集

		/// </summary>

		/// <param name="RequireRows">需求行集</param>

		/// <param name="OrderRows">供应令单行集</param>

		public void InitRows(DataRow[] RequireRows,DataRow[] OrderRows)

		{

			requirerows=RequireRows;

			orderrows=OrderRows;

		}



		/// <summary>

		/// 计算传递量和现有量

		/// </summary>

		public void CalNetByOnhand()

		{

			// Stops at the first requirement it cannot fully cover and leaves that row unchanged
			// for DoNetByOrder. Example: on-hand 50, safety 10, rows 15 and 30. The first row is
			// zeroed (on-hand 35, _pr 1), and the second stops the loop.
			foreach(DataRow rqr_row in requirerows)

			{

				if (_onhand-_safqty>=(decimal)rqr_row["结存量"])

				{

					_onhand-=(decimal)rqr_row["结存量"];

					rqr_row["结存量"]=0;

					_pr++;

				}

				else

				{

					break;

				}

			}



			// When every requirement is covered from stock, all orders are marked for full
			// cancellation and _ps reaches the order count, so CalNetByOrder then does nothing.
			if (_pr==requirerows.Length)

			{

				_ps=0;

				while(_ps<orderrows.Length)

				{

					orderrows[_ps]["重规划量"]=-(decimal)orderrows[_ps]["令单余量"];

					_ps++;

				}

			}



		}



		/// <summary>
		/// Each DoNetByOrder call settles at most one requirement.
		/// </summary>
		public void CalNetByOrder()

		{

			while(_pr<requirerows.Length && _ps<orderrows.Length)

			{

				DoNetByOrder();

			}



			if (_pr>=requirerows.Length)

			{

				while(_ps<orderrows.Length)

				{

					if (orderrows[_ps]["返溯单号"].Equals("") && orderrows[_ps]["返溯行号"].Equals(0))

					{

						orderrows[_ps]["重规划量"]=-(decimal)orderrows[_ps]["令单余量"];

					}

					_ps++;

				}

			}

		}



		/// <summary>
		/// Gathers consecutive requirements dated from _date through _date plus _maxperiod days.
		/// Each is exploded, its 结存量 is zeroed, and the total is written onto the row at the head
		/// of the queue. _date moves to the date of the last row read.
		/// </summary>
		private void FillRequireQueue()

		{

			decimal dd=new decimal(0);

			DateTime dt=new DateTime(1900,1,1);

			while (_pr<requirerows.Length)

			{

				dt=(DateTime)requirerows[_pr]["供需日期"];

				if (dt.CompareTo(_date)<0 || dt.CompareTo(_date.AddDays(_maxperiod))>0)

				{

					break;

				}

				dd+=(decimal)requirerows[_pr]["结存量"];

				GetConfigurateRow(requirerows[_pr]);

				requirerows[_pr]["结存量"]=0;

				requirequeue.Enqueue(requirerows[_pr]);

				_pr++;

			}

			_date=dt;

			((DataRow)requirequeue.Peek())["结存量"]=dd;

		}



		private void CalRequireSupply()

		{

			DataRow srtrow;

			if(requirequeue.Count>0)

			{

				srtrow=(DataRow)requirequeue.Dequeue();

				DataRow dtrow=container.Tables["计划管理_预测供应"].NewRow();

			}

		}



		/// <summary>
		/// Matches structure rows by 物料编号, keeps this part's number on the new demand, and uses
		/// usage×结存量 with no batch division.
		/// </summary>
		private void GetConfigurateRow(DataRow Row)

		{

			decimal a=(decimal)Row["结存量"];

			decimal b;

			DateTime d=(DateTime)Row["供需日期"];

			DataRow[] rows2 = container.Tables["产品结构_结构计算"].Select("物料编号='" + ((string)Row["物料编号"]).Replace("'","''") + "' AND 产品配制 is not null");



			foreach ( DataRow row in rows2)

			{

				if (BlurCompare((string)Row["产品配制"],(string)row["产品配制"]) && d.CompareTo(row["生效日期"])>=0 && d.CompareTo(row["失效日期"])<=0)

				{

					b = (decimal)row["使用数量"] * a;



					DataRow newrow=container.Tables["计划管理_预测需求"].NewRow();

					newrow["物料编号"]=_part;

					newrow["供需日期"]=Row["供需日期"];

					newrow["优先级别"]=0;

					newrow["令单形态"]=9;

					newrow["预测单号"]=Row["预测单号"];

					newrow["预测行号"]=Row["预测行号"];

					newrow["审核单号"]="GEN"+Convert.ToString(_lastmps%1000000).PadLeft(6,'0');

					_lastmps++;

					newrow["审核行号"]=1;

					newrow["低位代码"]=_llc;

					newrow["审核日期"]="1900-1-1";

					newrow["MPS件"]=_mpsok;

					newrow["截止日期"]="1900-1-1";

					newrow["令单余量"]=b;

					newrow["毛需求量"]=0;

					newrow["净需求量"]=0;

					newrow["重规划日"]="1900-1-1";

					newrow["重规划量"]=0;

					newrow["备注"]="MRP";

					newrow["令单原量"]=b;

					newrow["分配数量"]=0;

					newrow["物料编号2"]="******";

					newrow["供需日期2"]="2099-12-31";

					newrow["令单形态2"]="9";

					newrow["结存量"]=b;

					newrow["产品配制"]=Row["产品配制"];

					container.Tables["计划管理_预测需求"].Rows.Add(newrow);



				}

			}

		}



		/// <summary>
		/// First folds on-hand and safety stock into the requirement, then pegs whole orders while
		/// they do not exceed the need. Example: a folded need of 20 with orders of 8. Two orders
		/// are pegged with 重规划量 0, leaving the need at 4. The third order gets 4-8=-4, marking 4
		/// units as surplus, and _pr advances.
		/// </summary>
		private void DoNetByOrder()

		{

			if (_pr>=requirerows.Length)

				return;

			if (_ps>=orderrows.Length)

				return;

			decimal ss;

			decimal sp=new decimal(0);

			sp+=(decimal)orderrows[_ps]["令单余量"];

			requirerows[_pr]["结存量"]=(decimal)requirerows[_pr]["结存量"]-_onhand+_safqty;

			_onhand=_safqty;

			ss=(decimal)requirerows[_pr]["结存量"];



			while(_onhand+sp<=ss+_safqty)

			{

				if (_ps>=orderrows.Length)

					break;

				if (orderrows[_ps]["返溯单号"].Equals("") && orderrows[_ps]["返溯行号"].Equals(0))

				{

					// Unpegged orders are rescheduled to the requirement date, or to today if that
					// date has passed.
					orderrows[_ps]["重规划日"]=(((DateTime)requirerows[_pr]["供需日期"]).CompareTo(DateTime.Today)<0)?DateTime.Today:requirerows[_pr]["供需日期"];

				}

				orderrows[_ps]["重规划量"]=0;

				orderrows[_ps]["返溯单号"]=requirerows[_pr]["预测单号"];

				orderrows[_ps]["返溯行号"]=requirerows[_pr]["预测行号"];



				requirerows[_pr]["结存量"] = (decimal)requirerows[_pr]["结存量"] - (decimal)orderrows[_ps]["令单余量"];



				DoRecordOrder(requirerows[_pr],orderrows[_ps]);



				_ps++;

				if (_ps>=orderrows.Length)

					break;



				// An order already pegged adds only the surplus held in its 重规划量.
				sp+=(orderrows[_ps]["返溯单号"].Equals("") && orderrows[_ps]["返溯行号"].Equals(0))?(decimal)orderrows[_ps]["令单余量"]:Math.Abs((decimal)orderrows[_ps]["重规划量"]);

			}



			// If the orders ran out with need left, neither branch runs and the requirement keeps
			// its open 结存量.
			ss=(decimal)requirerows[_pr]["结存量"];

			if (ss<=new decimal(0))

			{

				_pr++;

				return;

			}

			// _ps is not advanced, so the same order is considered again for the next requirement.
			if (_ps<orderrows.Length)

			{

				sp=(orderrows[_ps]["返溯单号"].Equals("") && orderrows[_ps]["返溯行号"].Equals(0))?(decimal)orderrows[_ps]["令单余量"]:Math.Abs((decimal)orderrows[_ps]["重规划量"]);

				if (orderrows[_ps]["返溯单号"].Equals("") && orderrows[_ps]["返溯行号"].Equals(0))

				{

					orderrows[_ps]["重规划日"]=(((DateTime)requirerows[_pr]["供需日期"]).CompareTo(DateTime.Today)<0)?DateTime.Today:requirerows[_pr]["供需日期"];

				}

				orderrows[_ps]["重规划量"]=ss-sp;

				orderrows[_ps]["返溯单号"]=requirerows[_pr]["预测单号"];

				orderrows[_ps]["返溯行号"]=requirerows[_pr]["预测行号"];

				DoRecordOrder(requirerows[_pr],orderrows[_ps]);

				requirerows[_pr]["结存量"]=0;

				_pr++;

			}



			return;

		}



		/// <summary>
		/// The link quantity is the order's full 令单余量.
		/// </summary>
		private void DoRecordOrder(DataRow RequireRow,DataRow OrderRow)

		{

			DataRow newrow=container.Tables["计划管理_供需子表"].NewRow();

			newrow["审核单号"] = OrderRow["审核单号"];

			newrow["审核行号"] = OrderRow["审核行号"];

			newrow["预测单号"]=RequireRow["令单形态"].Equals("9")?RequireRow["审核单号"]:RequireRow["预测单号"];

			newrow["行号"]=RequireRow["令单形态"].Equals("9")?RequireRow["审核行号"]:RequireRow["预测行号"];

			newrow["物料编号"]=_part;

			newrow["完工日期"] = RequireRow["供需日期"];

			newrow["数量"] = OrderRow["令单余量"];

			newrow["需求类型"] = RequireRow["令单形态"];

			newrow["供应类型"] = OrderRow["令单形态"];

			newrow["MPS件"] = _mpsok;

			container.Tables["计划管理_供需子表"].Rows.Add(newrow);

		}





		/// <summary>
		/// Every option of strSource must appear in strContainer; an empty container matches
		/// everything.
		/// </summary>
		private bool BlurCompare(string strSource,string strContainer)

		{

			if (strContainer.Trim()=="")

				return true;

			if (strSource.Trim()=="")

				return false;

			string[] s1=strSource.Split(new Char[]{',',});

			string[] s2=strContainer.Split(new Char[]{',',});

			ArrayList myal=new ArrayList();

			foreach (string str in s2)

				myal.Add(str.Trim());



			foreach (string str in s1)

				if (!myal.Contains(str.Trim()))

					return false;



			return true;

		}



		/// <summary>
		/// The lists need the same count, and each container token must occur in Object.
		/// </summary>
		private bool Compare(string Object,string Container)

		{

			string[] a,b;

			string ccc=Container;

			int i,j;

			a=ccc.TrimEnd(new Char[]{','}).Split(new Char[]{','});

			ccc=Object;

			b=ccc.TrimEnd(new Char[]{','}).Split(new Char[]{','});



			if (a.Length!=b.Length)

				return false;

			ArrayList X=new ArrayList();

			for(j=0;j<b.Length;j++)

				X.Add(b[j].Trim());



			for (i=0;i<a.Length;i++)

				if (!X.Contains(a[i].Trim()))

					return false;

			return true;

		}



		/// <summary>
		/// Future dates step back day by day to one listed in the factory calendar.
		/// </summary>
		private DateTime DateWork(DateTime NeedDate)

		{

			string filter_DW;

			DataRow[] dr;

			if (NeedDate.Date.CompareTo(DateTime.Today)<=0)

			{

				return NeedDate;

			}

			else

			{

				//++++++++++++++++++排除工厂日历必然存在的非工作日期+++++++++++++++++++//

				filter_DW="公历日期 = #" + NeedDate.ToShortDateString() + "#";

				dr=container.Tables["基础信息_工厂日历"].Select(filter_DW);

				if (dr.Length!=0)

				{

					return NeedDate;

				}

				else

				{

					NeedDate=NeedDate.AddDays(-1);

					NeedDate=DateWork(NeedDate);

					return NeedDate;

				}

			}

		}

	}

}
