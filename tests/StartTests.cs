using System;
using pelvovo.calloperator;
using Xunit;

namespace pelvovo.Tests
{
	/// <summary>
	/// The operator program's main window: start, connection, licence.
	/// </summary>
	public class StartTests : IDisposable
	{
		readonly StubPbx pbx = new StubPbx();

		public void Dispose()
		{
			this.pbx.Dispose();
		}

		[Fact]
		public void Start_WithSettings_Connects()
		{
			using (Operator op = new Operator(this.pbx))
			{
				op.WaitConnected();
				Assert.StartsWith("Ok", op.Status);
			}
		}
	}
}
