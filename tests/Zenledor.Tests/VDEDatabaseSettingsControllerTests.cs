/*
 * Tests that VDEDatabaseSettingsController passes settings to and from the session through
 * IDbInfoManager. It also checks that a session exception reaches the caller wrapped in
 * VDEFacadeException. DbInfoSession keeps the last settings and throws IOException while Fail is
 * set. The members it does not need throw or do nothing.
 */
using System;
using System.IO;
using Xunit;
using Zenledor.VDEAppControllers;
using Zenledor.VDEConnectivity;
using Zenledor.VDEDBConfigController;
using Zenledor.VDEFacade;

namespace Zenledor.Tests
{
	public class VDEDatabaseSettingsControllerTests
	{
		private sealed class DbInfoSession : VDEFacadeImpl, IDbInfoManager
		{
			public DbSettingsDO Settings = new DbSettingsDO();
			public bool Fail;
			public bool GetEventLogState(out MessageType messageType, DateTime timeFrom) { throw new NotSupportedException(); }
			public void DisposeRtCache() { }
			public void SetDatabaseSettings(DbSettingsDO mDO) { if (Fail) throw new IOException("disk full"); Settings = mDO; }
			public DbSettingsDO GetDatabaseSettings() { if (Fail) throw new IOException("disk full"); return Settings; }
			public DBPropertiesDO GetDBProperties() { throw new NotSupportedException(); }
			public void DecreaseDBVersion(int lowerVersion) { }
		}

		[Fact]
		public void DatabaseSettingsGoToTheServerAndFailuresAreReported()
		{
			DbInfoSession session = new DbInfoSession();
			VDEDatabaseSettingsController controller = new VDEDatabaseSettingsController(new FakeSessionConnectionController(session));
			DbSettingsDO settings = new DbSettingsDO();

			controller.SetDatabaseSettings(settings);
			// The same instance arrives and returns, so this in-process path makes no copy.
			Assert.Same(settings, session.Settings);
			Assert.Same(settings, controller.GetDatabaseSettings());

			session.Fail = true;
			VDEFacadeException error = Assert.Throws<VDEFacadeException>(() => controller.GetDatabaseSettings());
			// The session's IOException is kept as the inner exception.
			Assert.IsType<IOException>(error.InnerException);
		}
	}
}
