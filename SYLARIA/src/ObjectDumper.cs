/*
 * Builds an indented text dump of an object graph by handing the object to an ObjectBrowser and
 * turning each of its events into one output line. All of a dump's state sits in static fields, so
 * CreateDump holds a lock for the whole walk and starts with a fresh builder, indent and browser
 * each time. Navigation events move the indent in and out by IndentWidth spaces; the other events
 * append a line of the form 'name: value'.
 */
using System;
using System.Collections;
using System.Text;

namespace SYLARIA
{
	public static class ObjectDumper
	{
		private static int _indentWidth = 4;
		private static int _maxMemberDepth = 4;
		private static object _lock = new object();

		private static StringBuilder _builder;
		private static ObjectBrowser _browser;
		private static int _indent;

		public static string CreateDump(object obj)
		{
			lock (_lock)
			{
				_builder = new StringBuilder();
				_indent = 0;
				_browser = new ObjectBrowser();
				_browser.NullDetected += new EventHandler<ObjectBrowserEventArgs>(_browser_NullDetected);
				_browser.StringDetected += new EventHandler<ObjectBrowserStringEventArgs>(_browser_StringDetected);
				_browser.ValueTypeDetected += new EventHandler<ObjectBrowserValueTypeEventArgs>(_browser_ValueTypeDetected);
				_browser.EnumerableDetected += new EventHandler<ObjectBrowserEnumerableEventArgs>(_browser_EnumerableDetected);
				_browser.ObjectDetected += new EventHandler<ObjectBrowserObjectEventArgs>(_browser_ObjectDetected);
				_browser.ObjectReDetected += new EventHandler<ObjectBrowserObjectEventArgs>(_browser_ObjectReDetected);
				_browser.NavigatedToChild += new EventHandler(_browser_NavigatedToChild);
				_browser.NavigatedToParent += new EventHandler(_browser_NavigatedToParent);
				// MaxMemberDepth is read only here, so a change to it takes effect with the next
				// dump.
				_browser.Browse(obj, _maxMemberDepth);
				return _builder.ToString();
			}
		}

		public static int IndentWidth
		{
			get
			{
				return _indentWidth;
			}

			set
			{
				_indentWidth = value;
			}
		}

		public static int MaxMemberDepth
		{
			get
			{
				return _maxMemberDepth;
			}

			set
			{
				_maxMemberDepth = value;
			}
		}

		private static void _browser_NullDetected(object sender, ObjectBrowserEventArgs e)
		{
			DumpNull(e.FieldName);
		}

		private static void _browser_StringDetected(object sender, ObjectBrowserStringEventArgs e)
		{
			DumpString(e.Value, e.FieldName);
		}

		private static void _browser_ValueTypeDetected(object sender, ObjectBrowserValueTypeEventArgs e)
		{
			DumpValue(e.Value, e.FieldName);
		}

		private static void _browser_EnumerableDetected(object sender, ObjectBrowserEnumerableEventArgs e)
		{
			DumpEnumerable(e.Value, e.FieldName);
		}

		private static void _browser_ObjectDetected(object sender, ObjectBrowserObjectEventArgs e)
		{
			DumpObject(e.Value, e.FieldName);
		}

		private static void _browser_ObjectReDetected(object sender, ObjectBrowserObjectEventArgs e)
		{
			ReDumpObject(e.Value, e.FieldName);
		}

		private static void _browser_NavigatedToChild(object sender, EventArgs e)
		{
			_indent += _indentWidth;
		}

		private static void _browser_NavigatedToParent(object sender, EventArgs e)
		{
			_indent -= _indentWidth;
		}

		/// <summary>
		/// Objects appear as their type name in braces, such as {Foo}; ReDumpObject adds '(see
		/// above)' for an object the browser reports again.
		/// </summary>
		private static void DumpObject(object obj, string fieldName)
		{
			DumpString(String.Format("{{{0}}}", obj.GetType().Name), fieldName);
		}

		private static void ReDumpObject(object obj, string fieldName)
		{
			DumpString(String.Format("{{{0}}} (see above)", obj.GetType().Name), fieldName);
		}

		/// <summary>
		/// A three-element List&lt;int&gt; shows as '[List`1] count=3'; an enumerable that is not
		/// an ICollection shows '?' as its count.
		/// </summary>
		private static void DumpEnumerable(IEnumerable enumerable, string fieldName)
		{
			string count = "?";

			if (enumerable is ICollection)
			{
				count = ((ICollection)enumerable).Count.ToString();
			}

			DumpString(String.Format("[{0}] count={1}", enumerable.GetType().Name, count), fieldName);
		}

		/// <summary>
		/// Each entry after the first starts on a new line, then gets _indent spaces and, when the
		/// field name is not empty, a 'name: ' prefix; with indent 4, a field Bar holding a Foo
		/// becomes '    Bar: {Foo}'.
		/// </summary>
		private static void DumpString(string str, string fieldName)
		{
			if (_builder.Length > 0)
			{
				_builder.AppendLine();
			}

			// GetIndent is called only for a positive indent, so it never builds a char array of
			// negative length.
			if (_indent > 0)
			{
				_builder.Append(GetIndent());
			}

			if (fieldName.Length > 0)
			{
				_builder.Append(fieldName);
				_builder.Append(": ");
			}

			_builder.Append(str);
		}

		private static void DumpValue(ValueType value, string fieldName)
		{
			DumpString(value.ToString(), fieldName);
		}

		private static string GetIndent()
		{
			var buffer = new char[_indent];

			for (int i = 0; i < buffer.Length; i++)
			{
				buffer[i] = ' ';
			}

			return new string(buffer);
		}
		
		private static void DumpNull(string fieldName = "")
		{
			DumpString("<null>", fieldName);
		}
	}
}
