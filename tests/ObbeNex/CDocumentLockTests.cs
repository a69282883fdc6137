using ObbeNex.Base;
using Xunit;

namespace Tests.ObbeNex
{
	// Pages and the background update share CDocumentLock.Current: a key must never have two holders.
	public class CDocumentLockTests
	{
		[Fact]
		public void FreigegebenerSchluesselGehtNurAnDenWartenden()
		{
			var Verwaltung = CDocumentLock.Current;
			string Key = CDocumentLock.TerminLock + " " + Guid.NewGuid();
			Assert.True(Verwaltung.TryAquireLock(Key));

			bool bWartenderHatLock = false;
			var Wartender = new Thread(() => bWartenderHatLock = Verwaltung.TryAquireLock(Key));
			Wartender.Start();
			Thread.Sleep(CLockVerwaltungBase.m_TryLockWait / 4);
			Verwaltung.ReleaseLock(Key);
			Wartender.Join();

			Assert.True(bWartenderHatLock);
			Assert.False(Verwaltung.TryAquireLock(Key));
		}
	}
}
