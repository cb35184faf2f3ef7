/*
 * Carries what Prepare reads: the opened block, the list of blocks to show, and title and
 * analytics overrides.
 */
using FENVOVEL.Models.Data;
using FENVOVEL.Models.Data.Content;
using System.Collections.Generic;
using BraroNix.Forms.Command;
using FENVOVEL.Services.Interfaces;

namespace FENVOVEL.ViewModels
{
    public class ContentBlockDetailViewModelParameters
    {
        public ContentBlock ContentBlock { get; set; }
        public ContentBlockSource ContentBlockSource { get; set; }
        public string Title { get; set; }
        public string AnalyticsPageName { get; set; }
        public string CanonicalUrl { get; set; }

        public IList<ContentBlock> ContentSourceList { get; set; }

        /// <summary>
        /// Read as a Country when the block source is one of the country sources.
        /// </summary>
        public object SourceObject { get; set; }
        public CountrySummary CountrySummary { get; set; }
    }
}
