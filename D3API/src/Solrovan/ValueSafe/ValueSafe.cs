/*
 * Keeps a tree of named values in memory and persists it to an XML file from a background thread.
 * SafeValueContainerRoot owns the tree and is the lock object for every node in it, and each
 * change marks the root dirty through Changed. A single static ValueSafeSaver shared by all roots
 * wakes periodically, saves each dirty root, and saves once more when stopped. A root registers
 * itself in its constructor, and RemoveFromSaver stops the thread once the last root is gone.
 * Saving flattens the tree into PlainCont and PlainPair objects for XmlSerializer, and loading
 * rebuilds the tree from them.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Threading;
using System.Collections.Generic;
using Solrovan;
using Solrovan.Sys;

namespace Solrovan.ValueSafe {

/// <summary>
/// The serialized shape has a root element "Nodes" with repeated "Node" and "Value" children; the
/// top-level Name is an empty string.
/// </summary>
[Serializable, XmlRoot( "Nodes")]
public class PlainCont {

	public string Name;
	/// <summary>
	/// XmlElement on a list writes its items directly, without a wrapping element.
	/// </summary>
	[XmlElement( "Node")] public List<PlainCont> Nodes = new List<PlainCont>();
	[XmlElement( "Value")] public List<PlainPair> Values	= new List<PlainPair>();

	public PlainCont() {}

	public PlainCont( string name ) {
		Name = name;
	}

}

/// <summary>
/// Value is declared as object, so only types XmlSerializer can handle for an object member, such
/// as strings and numbers, round-trip.
/// </summary>
[Serializable]
public class PlainPair {
	[XmlAttribute( "name")] public string Name;
	public object Value;
	public PlainPair() {}
	public PlainPair(string name, object val) {
		Name = name;
		Value = val;
	}
}

public class SafeValueContainer : IValueContainer {

	/// <summary>
	/// The root's own constructor sets this to itself, and every node locks on it so the whole tree
	/// shares one lock.
	/// </summary>
	protected SafeValueContainerRoot Root;
	protected string _NodeName;
	/// <summary>
	/// Both dictionaries stay null until the first child is added or loaded.
	/// </summary>
	protected Dictionary<string, SafeValueContainer> ChildNodes;
	protected Dictionary<string, object> ChildValues;

	/// <summary>
	/// Protected, so nodes only come from CreateNode, LoadSelf or the root.
	/// </summary>
	protected SafeValueContainer(string cont_name, SafeValueContainerRoot root) {
		_NodeName = cont_name;
		Root = root;
	}

	public string ContainerName {
		get {
			return _NodeName;
		}
	}

	public void SetValue( string path, object value ) {
		lock ( Root ) {
			// Only direct child names are accepted here; FindNode is the one method that walks
			// backslash paths.
			if ( path.IndexOf('\\') >= 0 ) {
				throw new FentetorAssException("Support for tree path not implemented, only direct child can be accessed");
			}
			if ( ChildValues == null ) {
				ChildValues = new Dictionary<string, object>();
			}
			// Overwrites an existing value and marks the root dirty even when the value is the
			// same.
			ChildValues[path] = value;
			Root.Changed();
		}
	}

	public object GetValue( string path ) {
		lock ( Root ) {
			if ( path.IndexOf('\\') >= 0 ) {
				throw new FentetorAssException("Support for tree path not implemented, only direct child can be accessed");
			}
			object value = null;
			// A missing key gives null, and so does a node with no values, because value stays
			// null when ChildValues is null.
			if ( ChildValues != null && !ChildValues.TryGetValue(path, out value) ) {
				return null;
			}
			return value;
		}
	}

	/// <summary>
	/// An existing child is returned without marking the root dirty; only a newly added child
	/// counts as a change.
	/// </summary>
	public IValueContainer CreateNode( string path, string __unused__ ) {
		lock ( Root ) {
			if ( path.IndexOf('\\') >= 0 ) {
				throw new FentetorAssException("Support for tree path not implemented, only direct child can be accessed");
			}
			SafeValueContainer child = null;
			if ( ChildNodes != null && ChildNodes.TryGetValue( path, out child ) ) {
				return child;
			}
			child = new SafeValueContainer(path, Root);
			if ( ChildNodes == null ) {
				ChildNodes = new Dictionary<string, SafeValueContainer>();
			}
			ChildNodes.Add(child._NodeName, child);
			Root.Changed();
			return child;
		}
	}

	public IValueContainer FindNode( string path ) {
		lock ( Root ) {
			if (string.IsNullOrEmpty(path)) {
				return null;
			}
			// For example, "a\b" looks up child "a" and then its child "b"; a missing segment, or
			// a node without children, returns null.
			string[] nodes = path.Split("\\".ToCharArray());
			SafeValueContainer cur = this;
			for ( int i = 0; i < nodes.Length; ++i ) {
				if ( cur.ChildNodes == null ) {
					return null;
				}
				// TryGetValue sets cur to null on a miss, which the next check catches.
				cur.ChildNodes.TryGetValue(nodes[i], out cur);
				if ( cur == null ) {
					return null;
				}
			}
			return cur;
		}
	}

	/// <summary>
	/// Unlike VCXmlLoader, nodes can't be enumerated, so callers must know the names and use
	/// GetValue or FindNode.
	/// </summary>
	public IEnumerable Values {
		get {
			throw new FentetorAssException("Not enumerable, becouse of thread safety");
		}
	}

	public IEnumerator GetEnumerator() {
		throw new FentetorAssException("Not enumerable, becouse of thread safety");
	}

	/// <summary>
	/// Runs under the root lock from _Save and recurses depth-first, attaching each child's
	/// PlainCont before filling it.
	/// </summary>
	protected void SaveSelf( PlainCont dst ) {
		if ( ChildNodes != null ) {
			foreach ( KeyValuePair<string, SafeValueContainer> kvp in ChildNodes ) {
				PlainCont pc = new PlainCont(kvp.Key);
				dst.Nodes.Add(pc);
				kvp.Value.SaveSelf(pc);
			}
		}
		if ( ChildValues != null ) {
			foreach ( KeyValuePair<string, object> kvp in ChildValues ) {
				dst.Values.Add(new PlainPair(kvp.Key, kvp.Value));
			}
		}
	}

	/// <summary>
	/// Duplicate names in the file make Dictionary.Add throw ArgumentException, which escapes _Load
	/// and Load.
	/// </summary>
	protected void LoadSelf( PlainCont src ) {
		foreach ( PlainPair pp in src.Values ) {
			if ( ChildValues == null ) {
				ChildValues = new Dictionary<string, object>();
			}
			ChildValues.Add(pp.Name, pp.Value);
		}
		foreach ( PlainCont pc in src.Nodes ) {
			SafeValueContainer cont = new SafeValueContainer(pc.Name, Root);
			if ( ChildNodes == null ) {
				ChildNodes = new Dictionary<string, SafeValueContainer>();
			}
			ChildNodes.Add( pc.Name, cont );
			cont.LoadSelf(pc);
		}
	}

}

internal class ValueSafeSaver {

	/// <summary>
	/// Created as a foreground thread, so it keeps the process alive until Stop ends it.
	/// </summary>
	private Thread WriterThread;
	private List<SafeValueContainerRoot> Safes = new List<SafeValueContainerRoot>();
	/// <summary>
	/// Manual reset keeps the signal set, so the loop ends; Start resets it before starting a new
	/// thread.
	/// </summary>
	private ManualResetEvent StopSignal = new ManualResetEvent( false );

	public ValueSafeSaver() {
	}

	public void Start() {
		// Start is idempotent while the thread runs; after Stop a new writer thread is started.
		if ( WriterThread != null && WriterThread.IsAlive ) { return; }
		StopSignal.Reset();
		WriterThread = new Thread(new ThreadStart(Writer));
		WriterThread.Start();
	}

	/// <summary>
	/// Join waits for the final Write. If Start never ran, WriterThread is null and the resulting
	/// exception is swallowed.
	/// </summary>
	public void Stop() {
		StopSignal.Set();
		try {
			WriterThread.Join();
		} catch (Exception) {}
	}

	/// <summary>
	/// The dirty roots are collected under the list lock and saved outside it, so slow disk writes
	/// don't block AddSafe or DelSafe.
	/// </summary>
	private void Write() {
		List<SafeValueContainerRoot> lo_safes = new List<SafeValueContainerRoot>();
		lock ( Safes ) {
			foreach ( SafeValueContainerRoot safe in Safes ) {
				if ( safe.Dirty ) {
					lo_safes.Add(safe);
				}
			}
		}
		foreach (SafeValueContainerRoot safe in lo_safes) {
			try {
				safe.Save();
			} catch (Exception e) {
				// _Save has already cleared the dirty flag, so marking the root changed again
				// makes the next cycle retry the write.
				safe.Changed();
				DebugLog.DoDbgLog("ERR", GetType().ToString(), "Can't write persist file:" + safe.FileName + "\n" + e.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
		}
	}

	private void Writer() {
		// WaitOne returns false on timeout, which triggers a save, and true once Stop signals,
		// which leaves the loop for one last save.
		while ( !StopSignal.WaitOne(5000) ) {	//** save every 5s
			Write();
		}
		Write();
	}

	public void AddSafe( SafeValueContainerRoot safe ) {
		lock ( Safes ) {
			Safes.Add(safe);
		}
	}

	/// <summary>
	/// Returns true when no roots remain, which tells the caller to stop the thread; removing an
	/// unknown root still reports whether the list is empty.
	/// </summary>
	public bool DelSafe( SafeValueContainerRoot safe ) {
		lock ( Safes ) {
			Safes.Remove(safe);
			return Safes.Count == 0;
		}
	}

}

public class SafeValueContainerRoot : SafeValueContainer {

	private bool _Dirty;
	public string FileName = "";
	/// <summary>
	/// Shared by every root and locked during registration and removal, so start-and-add and
	/// remove-and-stop don't interleave.
	/// </summary>
	private static ValueSafeSaver DataSaver = new ValueSafeSaver();

	/// <summary>
	/// The base constructor can't receive this, so Root is set afterwards; loading before
	/// registration means the freshly loaded state isn't saved straight back.
	/// </summary>
	public SafeValueContainerRoot(string file_name) : base("", null) {
		Root = this;
		_Dirty = false;
		FileName = file_name;
		if (!String.IsNullOrEmpty(FileName)) {
			Load();
		}
		lock (DataSaver) {
			DataSaver.Start();
			DataSaver.AddSafe(this);
		}
	}

	public void RemoveFromSaver() {
		lock (DataSaver) {
			if ( DataSaver.DelSafe(this) ) {
				DataSaver.Stop();
			}
		}
	}

	/// <summary>
	/// Called by every node while it holds the root lock.
	/// </summary>
	internal void Changed() {
		lock ( this ) {
			_Dirty = true;
		}
	}

	public bool Dirty {
		get {
			lock ( this ) {
				return _Dirty;
			}
		}
	}

	public void ClearDirty() {
		lock ( this ) {
			_Dirty = false;
		}
	}

	/// <summary>
	/// Takes the snapshot and clears the flag under one lock, so any change made after the snapshot
	/// marks the root dirty again for the next cycle.
	/// </summary>
	private PlainCont _Save() {
		PlainCont Res = new PlainCont("");
		lock ( this ) {
			SaveSelf(Res);
			ClearDirty();
		}
		return Res;
	}

	/// <summary>
	/// The current tree is discarded first; a null source, from a missing, empty or unreadable
	/// file, leaves an empty tree.
	/// </summary>
	private void _Load(PlainCont src) {
		lock ( this ) {
			ChildNodes = null;
			ChildValues = null;
			if ( src != null ) {
				LoadSelf(src);
			}
			ClearDirty();
		}
	}

	/// <summary>
	/// Relative names resolve under SYSTEM next to the application base directory; for example, a
	/// base of "C:\App\" gives "C:\App\SYSTEM\state.xml".
	/// </summary>
	private string GetFileName() {
		if ( Path.IsPathRooted(FileName) ) {
			return FileName;
		}
		string app = Path.GetDirectoryName(AppDomain.CurrentDomain.BaseDirectory);
		string loc = Path.Combine(Path.GetFullPath(app), "SYSTEM");
		return Path.Combine(loc, FileName);
	}

	/// <summary>
	/// Serializes the snapshot outside the lock, overwriting the file; errors reach the caller, and
	/// Write catches and logs them.
	/// </summary>
	public void Save() {
		PlainCont dump = _Save();
		XmlSerializer ser = new XmlSerializer(typeof(PlainCont));
		TextWriter tw = new StreamWriter(GetFileName());
		ser.Serialize(tw, dump);
		tw.Close();
	}

	/// <summary>
	/// A missing file, an empty file or one that fails to open or deserialize is logged where
	/// relevant and ends as an empty tree through _Load(null).
	/// </summary>
	public void Load() {
		FileStream fs = null;
		PlainCont dump = null;
		try {
			// The FileNotFoundException handler covers a file that vanishes between the Exists
			// check and Open; FileShare.Read still lets other readers open it.
			if ( File.Exists(GetFileName()) ) {
				fs = File.Open(GetFileName(), System.IO.FileMode.Open, FileAccess.Read, FileShare.Read);
			}
		} catch (System.IO.FileNotFoundException) {
		} catch (Exception e) {
			DebugLog.DoDbgLog("ERR", GetType().ToString(), "Can't open persist file:" + FileName + "\n" + e.ToString(), EVT_LOG_TYPE.DL_ERROR);
		}
		if ( fs != null && fs.Length > 0 ) {
			TextReader isr = new StreamReader(fs);
			try {
				XmlSerializer des = new XmlSerializer(typeof(PlainCont));
				XmlReader xr = XmlReader.Create(isr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null });
				dump = (PlainCont)des.Deserialize(xr);
			} catch (Exception e) {
				DebugLog.DoDbgLog("ERR", GetType().ToString(), "Can't deserialize persist state from file:" + FileName + "\n" + e.ToString(), EVT_LOG_TYPE.DL_ERROR);
			}
			isr.Close();
		}
		if ( fs != null ) {
			fs.Close();
		}
		_Load(dump);
	}
}

}
