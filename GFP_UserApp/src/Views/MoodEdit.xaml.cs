/*
 * Edits one custom mood: shows its stored name, opens the top, bottom and ground light editors and
 * the fire pattern page for the same mood, and writes the edited name back on a focus event.
 */
using System;

using NorvaTro.Gfp.Controllers;
using NorvaTro.Gfp.Interfaces;
using NorvaTro.Gfp.Languages;

using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Views
{
    public partial class MoodEdit : ContentPage
    {
        /// <summary>
        /// Stays Undefined when the parameterless constructor is used, so the opened pages then
        /// receive Undefined.
        /// </summary>
        readonly CustomMood myMood = CustomMood.Undefined;

        public MoodEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so myMoodName exists before its text
        /// is set.
        /// </summary>
        public MoodEdit(CustomMood myMood) : this()
        {
            myMoodName.Text = Middleware.Interfaces.Effect.GetMyMoodName(myMood);
            this.myMood = myMood;
        }


        void ShowMoodEditLightTop(object sender, EventArgs e)
        {
            Application.ShowView(new MoodEditLightTop(myMood));
        }

        void ShowFirePattern(object sender, EventArgs e)
        {
            Application.ShowView(new FirePatternBlocks(myMood));
        }
        
        void ShowMoodEditLightBottom(object sender, EventArgs e)
        {
            Application.ShowView(new MoodEditLightBottom(myMood));
        }

        void ShowMoodEditLightGround(object sender, EventArgs e)
        {
            Application.ShowView(new MoodEditLightGround(myMood));
        }

        void SetMyMoodName(object sender, FocusEventArgs e)
        {
            // A null entry text becomes empty, so SetMyMoodName never receives null.
            var name = ((Entry)e.VisualElement).Text ?? string.Empty;
            Middleware.Interfaces.Effect.SetMyMoodName(myMood, name, Translations.MyMood);
        }

    }
}
