using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Selnomex.Tara.BusinessServices;
using Selnomex.Tara.BusinessServices.BusinessObjects;
using Selnomex.Tara.BusinessServices.DataAccess;
using Selnomex.Tara.BusinessServices.Rdb;
using Tara.Tests.BusinessServices.Database;
using Xunit;

namespace Tara.Tests.BusinessServices.ReviewJobs
{
    /// <summary>
    /// The archive job's choice of where a review goes. (Archiving itself renders the Word reconcile
    /// report through the validated facade and converts it to PDF through the Tara service, so it
    /// does not run behind the licence check.)
    /// </summary>
    public class ArchiveTests
    {
        private readonly RuntimeBSManager _bsMgr = new RuntimeBSManager();

        private Review SaveReview(string title, string description)
        {
            DataRecord review = _bsMgr.DataStore.CreateRecord("Review");
            review.SetProperty("OwnerId", 1);
            review.SetProperty("WorkgroupId", 1);
            review.SetProperty("Title", title);
            review.SetProperty("Description", description);
            review.SetProperty("Status", "T");
            review.SetProperty("Deleted", 0);
            _bsMgr.DataStore.UpdateInDb(null, review);
            return _bsMgr.ReviewManager.GetReview((RdbTransaction)null, review.ObjectId);
        }

        [Fact]
        public void ArchiveSetsOfArchiveConfigMatchReviewsByTheirFieldsAndArchivingIsOffWithoutThem()
        {
            // The archive sets as ArchiveConfig.xml holds them: a directory per set, matched on text in the named fields.
            var filter = new ArchiveSetFilter();
            filter.Init(XDocument.Parse(
                "<archiveConfig>" +
                "<archiveSet name=\"Legal\"><archiveDir value=\"/archive/legal\" /><text match=\"Contract\" /><field select=\"review.title\" /></archiveSet>" +
                "<archiveSet name=\"Audit\"><archiveDir value=\"/archive/audit\" /><text match=\"audit\" /><field select=\"review.title\" /><field select=\"review.description\" /></archiveSet>" +
                "</archiveConfig>"), _bsMgr);

            Review contract = SaveReview("Contract for audit", null);
            Review plain = SaveReview("Plan", "yearly audit");

            Assert.Equal(new List<string> { "/archive/legal", "/archive/audit" }, filter.MatchingArchiveSets(contract, null, null));
            Assert.Equal(new List<string> { "/archive/audit" }, filter.MatchingArchiveSets(plain, null, null));
            Assert.Null(filter.MatchingArchiveSets(SaveReview("Plan", "nothing"), null, null));
            // Config.xml leaves Tara.Review.Archive empty and runtime/Config has no ArchiveConfig.xml: nothing is archived.
            var archive = new ArchiveManager(_bsMgr);
            Assert.False(archive.IsArchiveFeatureEnabled(contract.ObjectId));
            Assert.False(archive.PerformArchiving(null, contract.ObjectId));
        }
    }
}
