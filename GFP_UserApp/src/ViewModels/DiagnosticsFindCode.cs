/*
 * Lets a user type a numeric error code and reports whether the shared diagnostic parser
 * recognises it. ParseGfpError stores the code on one GfpError, then raises a change notice so
 * bindings re-read IsGfpErrorImplemented.
 */
using System.Linq;
using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Hmi.Model;

namespace NorvaTro.Gfp.Hmi.ViewModels
{
    public class DiagnosticsFindCode: BindableModel
    {
        public bool IsGfpErrorImplemented => 
            Shared.ParseDiagnosticCode(GfpError, out DiagnosticMessage _, out DiagnosticType _, out string _);

        public DiagnosticsFindCode() {
            GfpError = new GfpError {Active = true};
        }

        internal GfpError GfpError { get; }

        internal int ParseGfpError(string inputText)
        {
            // Returns -1 only when the text isn't an unsigned integer; any number returns 0, even
            // one matching no code.
            int parsed = -1;

            if (uint.TryParse(inputText, out uint value))
            {
                parsed = 0;
                // Numbers with no defined enum member reset the code to 0.
                if (((uint[]) System.Enum.GetValues(typeof(GfpErrorCode))).Contains(value))
                {
                    GfpError.ErrorCode = (GfpErrorCode) value;
                }
                else
                {
                    GfpError.ErrorCode = 0;
                }
            }
            else
            {
                GfpError.ErrorCode = 0;
            }

            // Raised on every path so the bound flag refreshes.
            OnPropertyChanged(nameof(IsGfpErrorImplemented));

            return parsed;
        }
    }
}
