/*
 * Checks the MSTranslator client and TranslateForm against a local HTTP listener started by
 * TranslatorStub.Program.Start. It also checks the form's messages when nothing answers at the
 * configured address. Each test swaps the TranslatorAddress setting in Properties.Settings.Default
 * and restores it in finally, and the first test also closes its listener there.
 */
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Xunit;

namespace PETranslator.Tests
{
    public class TranslateTests
    {
        /// <summary>
        /// Fixed local port for the listener; StringEditorTests uses 18124, so the two do not
        /// collide.
        /// </summary>
        const int Port = 18123;

        [Fact]
        public void MSTranslatorRequestsReachTheStandIn()
        {
            HttpListener stub = TranslatorStub.Program.Start(Port);
            string old = Properties.Settings.Default.TranslatorAddress;
            try
            {
                Properties.Settings.Default["TranslatorAddress"] = "http://127.0.0.1:" + Port + "/v2/Http.svc/";
                TranslateService service = new MSTranslator();
                var codes = service.GetLanguagesCodes();
                Assert.Contains("zh-CHS", codes);
                Assert.Equal(new[] { "English", "Japanese" }, service.GetLanguageNames(new[] { "en", "ja" }));
                // The listener answers with the target code in brackets, followed by the source
                // text.
                Assert.Equal("[zh-CHS] Open & save", service.Translate("Open & save", "en", "zh-CHS"));

                using (TranslateForm form = new TranslateForm())
                {
                    form.SourceText = "Exit";
                    form.Show();
                    Click(form, "翻译(&T)");
                    Assert.Equal("[zh-CHS] Exit", form.TargetText);
                }
            }
            finally
            {
                Properties.Settings.Default["TranslatorAddress"] = old;
                stub.Close();
            }
        }

        [Fact]
        public void TranslateFormReportsAServiceThatDoesNotAnswer()
        {
            string old = Properties.Settings.Default.TranslatorAddress;
            try
            {
                // The test expects nothing to answer on port 1, so loading the language list fails
                // as soon as the form is shown.
                Properties.Settings.Default["TranslatorAddress"] = "http://127.0.0.1:1/";
                using (TranslateForm form = new TranslateForm())
                {
                    form.SourceText = "Exit";
                    form.Show();
                    Assert.StartsWith("无法取得翻译服务的语言列表", form.Status);
                    Click(form, "翻译(&T)");
                    // Without a language list, translating only sets a status asking the user to
                    // pick a service and language, and the target text stays empty.
                    Assert.Equal("请先选择翻译服务和语言。", form.Status);
                    Assert.Equal("", form.TargetText);
                }
            }
            finally
            {
                Properties.Settings.Default["TranslatorAddress"] = old;
            }
        }

        /// <summary>
        /// Clicks the form's button with the given text, and fails unless exactly one button
        /// matches.
        /// </summary>
        static void Click(Form form, string text)
        {
            form.Controls.OfType<Button>().Single(b => b.Text == text).PerformClick();
        }
    }
}
