using System.Collections.Generic;

namespace ObneDex.Constants
{
    public static class ObneDexConstants
    {
        /// <summary>
        /// Body row icons drawn through the IconView, tinted with the theme's bodyIcons colour.
        /// </summary>
        public static readonly List<string> OverlayImageList = new List<string> { "flightIcon", "dutyIcon", "sequenceIcon", "sitTimeIcon", "guaranteeIcon", "mealIcon" };

        /// <summary>
        /// Detail icons drawn as plain images; every other detail icon is tinted with detailIcons.
        /// </summary>
        public static readonly List<string> SkipOverlayImageList = new List<string> { "clockIcon", "calendarIcon" };
    }
}
