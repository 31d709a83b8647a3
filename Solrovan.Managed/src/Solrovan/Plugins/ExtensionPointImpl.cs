/*
 * Implements extension points: an ExtensionPoint names an interface and collects ExtenderInfo
 * records for the types that pass its checks, and an ExtensionPointInstance holds the live plugins
 * for one use of that point. Constructing a typed point registers it with PluginManager,
 * CreateInstance hands instance creation to PluginManager, and Close tells PluginManager first.
 * Adding, removing and clearing plugins lock the plugin list through Lock, and so does each
 * enumerator step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Solrovan;

namespace Solrovan.Plugins;

public class ExtenderInfo
{
	public Type ExtenderType;

	public ExtenderInfo(Type extender_type)
	{
		ExtenderType = extender_type;
	}
}
public class ExtensionPointInstance : IMultiPluginSite, IExtenderSet, IPluginSitePersist
{
	private string _UniqueId;

	private ExtensionPoint _Point;

	/// <summary>
	/// Live plugins in the order they were added; the list object itself is the lock target.
	/// </summary>
	private List<IBasePlugin> Extenders;

	public ExtensionPointInstance(ExtensionPoint point, string unique_id)
	{
		Extenders = new List<IBasePlugin>();
		_Point = point;
		if (unique_id == null)
		{
			unique_id = point.InterfaceType.ToString();
		}
		// When unique_id is null, the interface type's name is used; for example, point
		// "Exporters" with id "main" gives "Exporters.main".
		_UniqueId = point.Name + "." + unique_id;
	}

	public virtual object this[string name]
	{
		get
		{
			object result = null;
			return result;
		}
		set
		{
		}
	}

	public virtual string UniqueId
	{
		get
		{
			string uniqueId = _UniqueId;
			return uniqueId;
		}
	}

	public ExtensionPoint Point
	{
		get
		{
			ExtensionPoint point = _Point;
			return point;
		}
	}

	public int ExtenderCount
	{
		get
		{
			int count = Extenders.Count;
			return count;
		}
	}

	public virtual void OnCreatePlugin(IBasePlugin created_plugin)
	{
		Lock @lock = null;
		Lock lock2 = new Lock(Extenders);
		// The flag lets the finally block release the lock only if Add threw; on success the lock
		// is released after the try, so it is released exactly once either way.
		bool flag = false;
		try
		{
			@lock = lock2;
			Extenders.Add(created_plugin);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				((IDisposable)@lock)?.Dispose();
			}
		}
		((IDisposable)@lock)?.Dispose();
	}

	public void OnShutdownPlugin()
	{
	}

	public virtual void OnShutdownPlugin(IBasePlugin shuted_down)
	{
		Lock @lock = null;
		Lock lock2 = new Lock(Extenders);
		bool flag = false;
		try
		{
			@lock = lock2;
			// Remove drops only the first matching entry and does nothing when the plugin is
			// absent.
			Extenders.Remove(shuted_down);
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				((IDisposable)@lock)?.Dispose();
			}
		}
		((IDisposable)@lock)?.Dispose();
	}

	public virtual IEnumerator GetEnumerator()
	{
		return new Enumer(Extenders);
	}

	public void Close()
	{
		Lock @lock = null;
		// PluginManager is notified before the list is cleared, while the instance still holds its
		// extenders.
		PluginManager.CloseExtensionPoint(this);
		Lock lock2 = new Lock(Extenders);
		bool flag = false;
		try
		{
			@lock = lock2;
			Extenders.Clear();
			flag = true;
		}
		finally
		{
			if (!flag)
			{
				((IDisposable)@lock)?.Dispose();
			}
		}
		((IDisposable)@lock)?.Dispose();
	}

	internal object CallMethod(int object_index, string name, List<object> args)
	{
		// object_index selects from Extenders in the order plugins were added, and the argument
		// list becomes an array for the reflective call.
		object result = _Point.CallMethod(Extenders[object_index], name, args.ToArray());
		return result;
	}

	public virtual string InstanceId
	{
		get
		{
			string result = UniqueId;
			return result;
		}
	}

	public virtual IExtensionPoint ParentPoint
	{
		get
		{
			IExtensionPoint point = _Point;
			return point;
		}
	}

	public virtual void Shutdown()
	{
		Close();
	}

	public virtual IValueContainer GetSettingsNode(SettingsScope scope)
	{
		IValueContainer settingsNode = SiteHelper.GetSettingsNode(UniqueId, scope);
		return settingsNode;
	}

	public object GetExtenderByIndex(int index)
	{
		object result;
		Exception ex = null;
		try
		{
			// An out-of-range index is logged through AssertAndLog and returns null instead of
			// throwing.
			result = Extenders[index];
		}
		catch (Exception ex3)
		{
			ex = ex3;
			FentetorException.AssertAndLog("Cant' get extender", ex);
			result = null;
		}
		return result;
	}

	public virtual object Do(string name, object[] args)
	{
		object result = null;
		return result;
	}

	private class Enumer : IEnumerator
	{
		private List<IBasePlugin> Extenders;

		private int Pos;

		public Enumer(List<IBasePlugin> extenders)
		{
			// Pos starts before the first element, so the first MoveNext moves to index 0.
			Pos = -1;
			Extenders = extenders;
		}

		public virtual object Current
		{
			get
			{
				Lock lock2 = null;
				object result;
				Lock lock3 = new Lock(Extenders);
				bool flag = false;
				try
				{
					lock2 = lock3;
					result = Extenders[Pos];
					flag = true;
				}
				finally
				{
					if (!flag)
					{
						((IDisposable)lock2)?.Dispose();
					}
				}
				((IDisposable)lock2)?.Dispose();
				return result;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool MoveNext()
		{
			Lock lock2 = null;
			bool result;
			Lock lock3 = new Lock(Extenders);
			bool flag = false;
			try
			{
				lock2 = lock3;
				int count = Extenders.Count;
				// Pos is compared with a count read under the same lock; with two plugins,
				// MoveNext moves Pos to 0, 1 and 2 and returns true, true, false.
				Pos++;
				int num;
				if (Pos < count)
				{
					num = 1;
				}
				else
				{
					num = 0;
				}
				result = num != 0;
				flag = true;
			}
			finally
			{
				if (!flag)
				{
					((IDisposable)lock2)?.Dispose();
				}
			}
			((IDisposable)lock2)?.Dispose();
			return result;
		}

		public virtual void Reset()
		{
			Pos = -1;
		}
	}
}
public class ExtensionPoint : IExtensionPoint
{
	private string _Name;

	private Type _InterfaceType;

	private List<ExtenderInfo> _ExtendersInfo;

	private bool _Defined;

	/// <summary>
	/// This constructor leaves the point undefined, with no interface type, and does not register
	/// it; Define later marks it defined only if an interface type is set.
	/// </summary>
	internal ExtensionPoint(string name)
	{
		_Name = name;
		_InterfaceType = null;
		_ExtendersInfo = new List<ExtenderInfo>();
		_Defined = false;
	}

	public ExtensionPoint(string name, Type int_type)
	{
		_Name = name;
		_InterfaceType = int_type;
		_ExtendersInfo = new List<ExtenderInfo>();
		_Defined = true;
		PluginManager.DefineExtensionPoint(this);
	}

	internal void Define()
	{
		if (_InterfaceType == (Type)null)
		{
			FentetorException.AssertAndLog("EP was not defined correctly! Null type!", null);
		}
		else
		{
			_Defined = true;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal bool IsDefined()
	{
		bool defined = _Defined;
		return defined;
	}

	public virtual string Name
	{
		get
		{
			string name = _Name;
			return name;
		}
	}

	public virtual Type InterfaceType
	{
		get
		{
			Type interfaceType = _InterfaceType;
			return interfaceType;
		}
	}

	public List<ExtenderInfo> ExtendersInfo
	{
		get
		{
			List<ExtenderInfo> extendersInfo = _ExtendersInfo;
			return extendersInfo;
		}
	}

	public void AddExtender(ExtenderInfo extender)
	{
		int index;
		Type type;
		Type[] array = null;
		type = null;
		if (extender == null || (object)extender.ExtenderType == null)
		{
			FentetorException.AssertAndLog("Empty extender!", null);
			return;
		}
		// The checks run only when the point has an interface type; an untyped point accepts any
		// non-null extender type.
		if (_InterfaceType != (Type)null)
		{
			// For an open generic interface such as IFoo<>, any closed form like IFoo<int> matches
			// by generic definition; a plain interface must appear exactly in GetInterfaces.
			if (_InterfaceType.IsGenericTypeDefinition)
			{
				bool flag = false;
				array = extender.ExtenderType.GetInterfaces();
				for (index = 0; index < array.Length; index++)
				{
					type = array[index];
					if (type.IsGenericType && type.GetGenericTypeDefinition() == _InterfaceType)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					FentetorException.AssertAndLog("Extender of type " + extender.ExtenderType.FullName + " does not implements " + _InterfaceType.FullName, null);
					return;
				}
			}
			else if (Array.IndexOf(extender.ExtenderType.GetInterfaces(), _InterfaceType) < 0)
			{
				FentetorException.AssertAndLog("Extender of type " + extender.ExtenderType.FullName + " does not implements " + _InterfaceType.FullName, null);
				return;
			}
			// The type must also implement IBasePlugin; each failed check is logged, and the
			// extender is dropped.
			if (Array.IndexOf(extender.ExtenderType.GetInterfaces(), typeof(IBasePlugin)) < 0)
			{
				FentetorException.AssertAndLog("Extender of type " + extender.ExtenderType.FullName + " does not implements IBasePlugin", null);
				return;
			}
		}
		_ExtendersInfo.Add(extender);
	}

	public void CopyExtenders(ExtensionPoint other)
	{
		ExtenderInfo extender = null;
		List<ExtenderInfo>.Enumerator enumerator = other._ExtendersInfo.GetEnumerator();
		while (enumerator.MoveNext())
		{
			extender = enumerator.Current;
			// Each copied record goes through this point's own checks, so entries that don't fit
			// this interface are logged and dropped.
			AddExtender(extender);
		}
	}

	/// <summary>
	/// Calls a method of the point's interface by name on one of its extenders.
	/// </summary>
	internal object CallMethod(object extender, string name, object[] args)
	{
		return _InterfaceType.GetMethod(name).Invoke(extender, args);
	}

	public ExtensionPointInstance CreateInstance(string instance_id)
	{
		ExtensionPointInstance result = PluginManager.CreateExtensionPointInstance(this, instance_id);
		return result;
	}

	public virtual string PointName
	{
		get
		{
			string name = _Name;
			return name;
		}
	}

	public virtual Type ExtenderInterface
	{
		get
		{
			Type interfaceType = _InterfaceType;
			return interfaceType;
		}
	}

	public virtual IExtenderSet CreateExtenders(string instance_name)
	{
		IExtenderSet result = CreateInstance(instance_name);
		return result;
	}

	public virtual void Shutdown()
	{
	}
}
