/*
 * Creates a client for the debug-log service that acts as its own callback target and hands Init
 * the DbgLogSimpleFilter type.
 */
using System;
using System.Collections.Generic;
using D3Services.Base;
using D3Services.Services.DbgLogService;
using TORBEVIA.Core;

namespace D3Services.Clients
{
	public class DbgLogClient : ServiceClient<IDbgLogService, IDbgLogServiceCallback>, IDbgLogClient, IDbgLogServiceCallback
	{
		public DbgLogClient(IDebugLog dbgLog,SettingsManager settingManager)
		  : base(dbgLog) // Обязательная часть
		{
			string url;
			// A missing DbgLogServiceUrl entry skips Init entirely, and no exception is raised.
			if (settingManager.Services.Urls.TryGetValue("DbgLogServiceUrl", out url))
				Init(this, url,
					new List<Type> { typeof(DbgLogSimpleFilter) }); // Обязательная часть
		}
		public void Test()
		{
		}
	}
}
