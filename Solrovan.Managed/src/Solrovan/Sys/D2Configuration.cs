/*
 * Answers configuration queries from engine globals: the culture id, the root path, the executable
 * name, and the fixed DMP, DBG_LOG and SYSTEM folders under the start path. It also holds an
 * SpfConfiguration built from shared settings, which is replaced each time SetSharedSettings runs.
 */
using System.IO;

namespace Solrovan.Sys;

public sealed class D2Configuration : IConfiguration
{
	private ISpfConfiguration spfConfiguration;

	public int GetCurrentCulture()
	{
		int solrovanLANGID = EngineGlobals.GetSolrovanLANGID();
		return solrovanLANGID;
	}

	public unsafe string GetCurrentRootPath()
	{
		string result = new string(EngineGlobals.GetRootPath());
		return result;
	}

	public unsafe string GetDumpsPath()
	{
		// The path is rebuilt from the native start path on every call; a start path of C:\App
		// gives C:\App\DMP.
		string result = Path.Combine(new string(EngineGlobals.GetStartPath()), "DMP");
		return result;
	}

	public unsafe string GetLogsPath()
	{
		string result = Path.Combine(new string(EngineGlobals.GetStartPath()), "DBG_LOG");
		return result;
	}

	public unsafe string GetSystemPath()
	{
		string result = Path.Combine(new string(EngineGlobals.GetStartPath()), "SYSTEM");
		return result;
	}

	public unsafe string GetExeName()
	{
		string result = new string(EngineGlobals.GetExeFullName());
		return result;
	}

	public void SavePrivateParameters()
	{
		EngineGlobals.SavePrivateParams();
	}

	public ISpfConfiguration GetSharedSettings()
	{
		ISpfConfiguration result = spfConfiguration;
		return result;
	}

	public D2Configuration(IValueContainer shared_settings)
	{
		SetSharedSettings(shared_settings);
	}

	public void SetSharedSettings(IValueContainer shared_settings)
	{
		ISpfConfiguration spfConfiguration = null;
		// A new SpfConfiguration copies the schedule folder list as it is now, so calling this
		// again picks up later changes.
		spfConfiguration = new SpfConfiguration(shared_settings);
		this.spfConfiguration = spfConfiguration;
	}
}
