using System.Windows.Forms;
using PollingConfig;
using Xunit;

namespace Tests
{
	public class PollingConfigTests
	{
		[Fact]
		public void WindowOpensOnTheModelTabWithNoModels()
		{
			using (frmMain form = new frmMain())
			{
				form.Show();
				Application.DoEvents();

				Assert.Equal(0, Ui.Get<TabControl>(form, "tabConfiguration").SelectedIndex);
				Assert.Equal(Tab.Model, Ui.Get<Tab>(form, "m_eCurTab"));
				Assert.Empty(form.lstModelFiles.Items);
			}
		}
	}
}
