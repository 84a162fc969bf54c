/*
 * Holds the image name for one carousel entry and nothing else.
 */
using System;
using NorvaTro.Gfp.Hmi.ViewModels;
using NorvaTro.Gfp.Hmi.Views;
using Xamarin.Forms;

namespace NorvaTro.Gfp.Hmi.Model
{
    public class CarouselItem
    {
        public String ImageName { get; set; }
    }
}
