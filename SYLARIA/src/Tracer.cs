/*
 * Filtered tracing whose methods carry Conditional("DEBUG"), so calls to them are dropped when the
 * calling code is compiled without the DEBUG symbol. Overloads that take an Enum filter check it
 * with IsFilterValid against FilterFlags, which starts as DefaultFilterFlags.None.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace SYLARIA
{
	public class Tracer
	{
		[Flags]
		public enum DefaultFilterFlags : ulong
		{
			None = 0,
			/// <summary>
			/// Sets all 64 bits, so every filter bit passes.
			/// </summary>
			All = 0xFFFFFFFFFFFFFFFF
		}

		#region Constructor
		public Tracer()
		{
		}
		#endregion

		#region Initialize
		public void Initialize(object parent)
		{
			_parent = parent;
		}
		#endregion

		#region Trace... Methods

		[Conditional("DEBUG")]
		public void Line(string message, params object[] arguments)
		{
		}

		[Conditional("DEBUG")]
		public void Line(Enum filter, string message, params object[] arguments)
		{
			IsFilterValid(filter);
		}

		[Conditional("DEBUG")]
		public void Method([System.Runtime.CompilerServices.CallerMemberName]string methodName = "")
		{
		}

		[Conditional("DEBUG")]
		public void Method(Enum filter, string methodName = "")
		{
			IsFilterValid(filter);
		}

		[Conditional("DEBUG")]
		public void Error(string message, params object[] arguments)
		{
		}

		[Conditional("DEBUG")]
		public void Error(Enum filter, string message, params object[] arguments)
		{
			IsFilterValid(filter);
		}

		[Conditional("DEBUG")]
		public void Exception(Exception ex)
		{
			MethodBase callingMethod = Debug.GetCallingMethod(1);

			WriteException(ex, callingMethod);
		}

		[Conditional("DEBUG")]
		public void Exception(Enum filter, Exception ex)
		{
			if (IsFilterValid(filter))
			{
				MethodBase callingMethod = Debug.GetCallingMethod(1);

				WriteException(ex, callingMethod);
			}
		}
		#endregion

		#region -Public Properties-
		public Enum FilterFlags
		{
			get
			{
				return _filterFlags;
			}

			set
			{
				_filterFlags = value;
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// True only when every bit set in filter is also set in FilterFlags: filter 5 passes with
		/// flags 7 but not with flags 4, and with None only a zero filter passes.
		/// </summary>
		private bool IsFilterValid(Enum filter)
		{
			unchecked
			{
				// Convert.ToUInt64 reads each enum's numeric value, so the filter and the flags
				// may come from different enum types.
				ulong val = Convert.ToUInt64(filter);
				ulong flag = Convert.ToUInt64(_filterFlags);

				return (val & flag) == val;
			}
		}

		private void WriteException(Exception ex, MethodBase callingMethod)
		{
			if (!(callingMethod == null))
			{
			}
		}
		#endregion

		protected object _parent;
		protected Enum _filterFlags = DefaultFilterFlags.None;
	}
}
