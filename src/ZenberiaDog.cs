/*
 * Declares cdecl P/Invoke entry points into DogDll.dll and builds a validation routine on top of
 * them. The DogDllVar_Set functions take the values for the next operation, the DogDllFunc
 * functions run operations, and the Get functions return results. Every DogDllFunc call in this
 * class passes only the constant 1. So DogDllUtil_Validate must call the setters in order before
 * each ReadDog, WriteDog or DogConvert. The DogDllUtil_GetDogData helpers turn the raw native data
 * pointer into managed values.
 */
using System;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using System.Runtime.InteropServices;   //用来引用API函数

namespace brametra
{
	/// <summary>
	/// Summary description for ZenberiaDog.
	/// </summary>
	public class ZenberiaDog
	{
		#region 定义加密锁函数
		//C#中Win32 API的调用使用引用命名空间 using System.Runtime.InteropServices;
		//其中DllImport属性指示方法的实现由非托管的动态链接库转发。:声明了这个方法与 DogDll.dll 的 Add 方法相匹配。
		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern int Add(int a,int b);

		/// <summary>
		/// Every import below uses the same DogDllPath library file and cdecl calling convention;
		/// each Get call in this class is passed 1.
		/// </summary>
		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllFunc_Free(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetDogAddr(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern Int16 DogDllVar_GetDogAddr(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetDogBytes(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
 		public static extern Int16 DogDllVar_GetDogBytes(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetDogPassword(UInt32 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllVar_GetDogPassword(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetNewPassword(UInt32 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllVar_GetNewPassword(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetDogCascade(Byte a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern Byte DogDllVar_GetDogCascade(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllVar_GetDogResult(Int16 a);

		/// <summary>
		/// Validate passes either a full DogDataLength buffer or a password-length buffer here,
		/// matching the byte count it set just before.
		/// </summary>
		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern void DogDllVar_SetDogData(Byte[] a);

		/// <summary>
		/// Returns a raw pointer into native memory rather than an array; the helpers below read it
		/// as an int, an Int16 or DogDataLength bytes.
		/// </summary>
		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern unsafe void* DogDllVar_GetDogData(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_DogCheck(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_DogConvert(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_GetCurrentNo(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_WriteDog(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_ReadDog(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_DisableShare(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_SetPassword(Int16 a);

		[DllImport(DogDllPath+"/DogDll.dll", CallingConvention=CallingConvention.Cdecl)]
		public static extern UInt32 DogDllFunc_SetDogCascade(Int16 a);
		#endregion


		/// <summary>
		/// Every other member is static or const, so no instance is needed to use the class.
		/// </summary>
		public ZenberiaDog()
		{
		}

		/// <summary>
		/// Reads the first four bytes at the native data pointer as one int in machine byte order.
		/// </summary>
		public static unsafe int DogDllUtil_GetDogDataInt32()
		{
			void* pint=DogDllVar_GetDogData(1);
			return *(int*)pint;
		}

		/// <summary>
		/// Reads only the first two bytes; the Int16 is sign-extended into the int return value.
		/// </summary>
		public static unsafe int DogDllUtil_GetDogDataInt16()
		{
			void* pint=DogDllVar_GetDogData(1);
			return *(Int16*)pint;
		}

		/// <summary>
		/// Copies DogDataLength bytes into a new managed array, so edits to it reach the library
		/// only when it is passed back through DogDllVar_SetDogData.
		/// </summary>
		public static unsafe byte[] DogDllUtil_GetDogDataArray()
		{
			byte[] data=new byte[DogDataLength];
			void* pint=DogDllVar_GetDogData(1);
			byte* pbyte=(byte*)pint;
			for(int i=0;i<DogDataLength;i++)
			{				
				data[i]=pbyte[i];
			}
			return data;
		}

		/// <summary>
		/// Returns false if DogCheck reports a nonzero status or the converted result does not
		/// equal the expected answer. The sign of nCheck picks the credential set: positive uses
		/// PwString, DogMessage and DogAns; negative uses set 2; zero uses set 1.
		/// </summary>
		public static bool DogDllUtil_Validate(int nCheck)
		{
			UInt32 returnvalue;

			returnvalue = DogDllFunc_DogCheck(1);
			// No setup or write happens when this check fails.
			if(returnvalue!=0)  //出错紧急退出
			{
				return false;
			}

			// Each set has a password byte string of length 1, 2 or 3, a four-byte message and the
			// exact result DogConvert must produce.
			byte[]	PwString=new byte[] {(byte)(Convert.ToInt32("31",16))};//以HEX形式输入密码
			byte[]	DogMessage=new byte[]{(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16)),(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16))};
			UInt32	DogAns=	2357877035;
			byte[]	PwString1=new byte[]{(byte)(Convert.ToInt32("32",16)),(byte)(Convert.ToInt32("32",16))};
			byte[]	DogMessage1=new byte[]{(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16)),(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16))};
			UInt32	DogAns1= 3797185179;

			byte[]	PwString2=new byte[]{(byte)(Convert.ToInt32("33",16)),(byte)(Convert.ToInt32("33",16)),(byte)(Convert.ToInt32("33",16))};
			byte[]	DogMessage2=new byte[]{(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16)),(byte)(Convert.ToInt32("AA",16)),(byte)(Convert.ToInt32("55",16))};
			UInt32	DogAns2= 1280142439;
			byte[] Data;
			int i;
			if(nCheck>0)
			{
				// Every branch opens with the same setup: cascade and password set to zero, then
				// address and byte count set before the read.
				DogDllVar_SetDogCascade(0);
				DogDllVar_SetDogPassword(0);
				DogDllVar_SetDogAddr(0);   //数据开始字节地址设为0
				DogDllVar_SetDogBytes(DogDataLength);  //设读写字节数为DogDataLength
				DogDllFunc_ReadDog(1);  //读加密锁数据
				Data=DogDllUtil_GetDogDataArray();
				// The message is copied into the end of the 200-byte buffer in order: i=0 puts
				// DogMessage[3] into Data[199], i=3 puts DogMessage[0] into Data[196], so it fills
				// Data[196..199].
				for(i=0;i<=DogMessage.GetUpperBound(0);i++)
				{
					Data[DogDataLength-1-i]=DogMessage[DogMessage.GetUpperBound(0)-i];
				}
				//把数据复制到PC中的变量
				DogDllVar_SetDogData(Data);
				DogDllFunc_WriteDog(1);
				// The byte count drops from DogDataLength to the password length (1 byte here, 3
				// and 2 in the other branches) before the password bytes are set and DogConvert
				// runs.
				DogDllVar_SetDogBytes((short)PwString.Length);  
				Data=new byte[PwString.Length];
				PwString.CopyTo(Data,0);
				DogDllVar_SetDogData(Data); 
				DogDllFunc_DogConvert(1);  
				returnvalue=DogDllVar_GetDogResult(1);   
				// Only an exact match with this branch's constant passes.
				if(returnvalue!=DogAns)   
				{
					return false;
				}
			}
			else if(nCheck<0)
			{
				// Same sequence as the positive branch, using the three-byte PwString2,
				// DogMessage2 and DogAns2.
				DogDllVar_SetDogCascade(0);
				DogDllVar_SetDogPassword(0);
				DogDllVar_SetDogAddr(0);   //数据开始字节地址设为0
				DogDllVar_SetDogBytes(DogDataLength);  //设读写字节数为DogDataLength
				DogDllFunc_ReadDog(1);  //读加密锁数据
				Data=DogDllUtil_GetDogDataArray();
				for(i=0;i<=DogMessage2.GetUpperBound(0);i++)
				{
					Data[DogDataLength-1-i]=DogMessage2[DogMessage2.GetUpperBound(0)-i];
				}
				//把数据复制到PC中的变量
				DogDllVar_SetDogData(Data);
				DogDllFunc_WriteDog(1);
				DogDllVar_SetDogBytes((short)PwString2.Length);  
				Data=new byte[PwString2.Length];
				PwString2.CopyTo(Data,0);
				DogDllVar_SetDogData(Data); 
				DogDllFunc_DogConvert(1);  
				returnvalue=DogDllVar_GetDogResult(1);   
				if(returnvalue!=DogAns2)   
				{
					return false;
				}
			}
			else
			{
				// Zero uses the two-byte PwString1, DogMessage1 and DogAns1.
				DogDllVar_SetDogCascade(0);
				DogDllVar_SetDogPassword(0);
				DogDllVar_SetDogAddr(0);   //数据开始字节地址设为0
				DogDllVar_SetDogBytes(DogDataLength);  //设读写字节数为DogDataLength
				DogDllFunc_ReadDog(1);  //读加密锁数据
				Data=DogDllUtil_GetDogDataArray();
				for(i=0;i<=DogMessage1.GetUpperBound(0);i++)
				{
					Data[DogDataLength-1-i]=DogMessage1[DogMessage1.GetUpperBound(0)-i];
				}
				//把数据复制到PC中的变量
				DogDllVar_SetDogData(Data);
				DogDllFunc_WriteDog(1);
				DogDllVar_SetDogBytes((short)PwString1.Length);  
				Data=new byte[PwString1.Length];
				PwString1.CopyTo(Data,0);
				DogDllVar_SetDogData(Data); 
				DogDllFunc_DogConvert(1);  
				returnvalue=DogDllVar_GetDogResult(1);   
				if(returnvalue!=DogAns1)   
				{
					return false;
				}
			}
			// Reached only when DogCheck returned 0 and the chosen branch's result matched.
			return true;  //验证通过
		}
		/// <summary>
		/// DllImport arguments must be compile-time constants, so the library path is a const and
		/// is joined to the file name when compiled.
		/// </summary>
		private const string DogDllPath="/brametra/Dog"; //定义连接库的路径
		/// <summary>
		/// Sizes the managed copy and the read byte count; 200 fits in Int16, so the constant
		/// converts implicitly in DogDllVar_SetDogBytes(DogDataLength).
		/// </summary>
		private const int DogDataLength=200; //定义加密狗数据长度
	}
}
