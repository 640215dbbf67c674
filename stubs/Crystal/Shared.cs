// Stand-in for Crystal Reports for .NET, namespace CrystalDecisions.Shared (CrystalDecisions.Shared.dll):
// parameter values, export options, logon info and the enums the code names. No report engine; own
// code written from the callers in src/, only the members they use.
using System;
using System.Collections;

namespace CrystalDecisions.Shared
{
	public interface IParameterField
	{
	}

	public abstract class ParameterValue
	{
	}

	public class ParameterDiscreteValue : ParameterValue
	{
		private object value;

		public object Value
		{
			get { return value; }
			set { this.value = value; }
		}

		public override string ToString()
		{
			return Convert.ToString(value);
		}
	}

	public class ParameterRangeValue : ParameterValue
	{
		private object startValue, endValue;

		public object StartValue
		{
			get { return startValue; }
			set { startValue = value; }
		}

		public object EndValue
		{
			get { return endValue; }
			set { endValue = value; }
		}

		public override string ToString()
		{
			return Convert.ToString(startValue) + " .. " + Convert.ToString(endValue);
		}
	}

	/// <summary>
	/// Only adds, clears and enumerates values. Crystal's ParameterValues also gives a count and
	/// indexed access, which this stub lacks.
	/// </summary>
	public class ParameterValues : IEnumerable
	{
		private ArrayList list = new ArrayList();

		public int Add(ParameterValue value)
		{
			return list.Add(value);
		}

		public void Clear()
		{
			list.Clear();
		}

		public IEnumerator GetEnumerator()
		{
			return list.GetEnumerator();
		}
	}

	public enum ExportDestinationType
	{
		NoDestination,
		DiskFile
	}

	public enum ExportFormatType
	{
		NoFormat,
		WordForWindows,
		Excel,
		HTML32,
		HTML40,
		PortableDocFormat,
		RichText
	}

	public class ExportOptions
	{
		private ExportDestinationType destinationType;
		private ExportFormatType formatType;
		private object destinationOptions, formatOptions;

		public ExportDestinationType ExportDestinationType
		{
			get { return destinationType; }
			set { destinationType = value; }
		}

		public ExportFormatType ExportFormatType
		{
			get { return formatType; }
			set { formatType = value; }
		}

		public object DestinationOptions
		{
			get { return destinationOptions; }
			set { destinationOptions = value; }
		}

		public object FormatOptions
		{
			get { return formatOptions; }
			set { formatOptions = value; }
		}
	}

	public class DiskFileDestinationOptions
	{
		private string diskFileName;

		public string DiskFileName
		{
			get { return diskFileName; }
			set { diskFileName = value; }
		}
	}

	public class HTMLFormatOptions
	{
		private string fileName, baseFolderName;
		private bool usePageRange, hasPageNavigator, enableSeparatedPages;

		public string HTMLFileName { get { return fileName; } set { fileName = value; } }
		public string HTMLBaseFolderName { get { return baseFolderName; } set { baseFolderName = value; } }
		public bool UsePageRange { get { return usePageRange; } set { usePageRange = value; } }
		public bool HTMLHasPageNavigator { get { return hasPageNavigator; } set { hasPageNavigator = value; } }
		public bool HTMLEnableSeparatedPages { get { return enableSeparatedPages; } set { enableSeparatedPages = value; } }
	}

	/// <summary>Page margins in twips.</summary>
	public class PageMargins
	{
		internal int Left, Top, Right, Bottom;

		public PageMargins(int leftMargin, int topMargin, int rightMargin, int bottomMargin)
		{
			Left = leftMargin;
			Top = topMargin;
			Right = rightMargin;
			Bottom = bottomMargin;
		}
	}

	public class ConnectionInfo
	{
		private string serverName, databaseName, userID, password;

		public string ServerName { get { return serverName; } set { serverName = value; } }
		public string DatabaseName { get { return databaseName; } set { databaseName = value; } }
		public string UserID { get { return userID; } set { userID = value; } }
		public string Password { get { return password; } set { password = value; } }
	}

	public class TableLogOnInfo
	{
		private ConnectionInfo connectionInfo = new ConnectionInfo();

		/// <summary>
		/// This is read-only in this stub, whereas Crystal's TableLogOnInfo also accepts an
		/// assigned ConnectionInfo. Here callers can only fill in the one object created with the
		/// log-on info.
		/// </summary>
		public ConnectionInfo ConnectionInfo
		{
			get { return connectionInfo; }
		}
	}

	public enum ReportObjectKind
	{
		FieldObject,
		SubreportObject
	}

	public class RequestContext
	{
	}
}
