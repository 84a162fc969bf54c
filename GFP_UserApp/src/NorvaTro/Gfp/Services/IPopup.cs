/*
 * Abstracts showing a choice list or a plain message to the user.
 */
using System.Threading.Tasks;

namespace NorvaTro.Gfp.Services
{
    public interface IPopup
    {
        Task<string> ShowAsync(string title, params string[] buttons);

        Task ShowAsync(string title, string content);
    }
}
