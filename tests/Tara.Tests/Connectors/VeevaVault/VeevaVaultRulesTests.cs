/*
 * Checks VeevaVaultUtils and VeevaExtRef string rules, and VaultContext queries against a
 * one-request HTTP listener. The private WithVault opens an HttpListener on a free loopback port
 * and answers exactly one request with JSON chosen from the posted VQL. It builds a VaultContext
 * around that address with fixed role names and returns the call's result once the listener task
 * ends or five seconds pass. The query tests capture the VQL seen by the answer function to assert
 * the exact query text.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using Selnomex.Tara.VeevaVaultSystemConnector;
using Selnomex.Tara.VeevaVaultSystemConnector.Context;
using Xunit;

namespace Tara.Tests.Connectors.VeevaVault
{
    public class VeevaVaultRulesTests
    {
        [Fact]
        public void ReviewTitleStampIsAddedAndHiddenAgain()
        {
            // The stamp is the given time as year, month, day, hour, minute, second in brackets: 8
            // Sep 2015 14:30:00 gives [20150908143000].
            string stored = VeevaVaultUtils.ReviewTitleFromDisplay("Readme.txt (v 0.1) review", new DateTime(2015, 9, 8, 14, 30, 0));

            Assert.Equal("Readme.txt (v 0.1) review [20150908143000]", stored);
            Assert.Equal("Readme.txt (v 0.1) review", VeevaVaultUtils.ReviewTitleToDisplay(stored));
            // A bracketed suffix that is not a stamp is left as it is.
            Assert.Equal("Plan [draft]", VeevaVaultUtils.ReviewTitleToDisplay("Plan [draft]"));
        }

        [Fact]
        public void ExtRefsKeepVersionAndBinderAndChangeOnlyTheMode()
        {
            // Fields are colon-separated: the first is the document id, the fourth the mode and
            // the fifth the binder id. Binder id 7 marks a binder, and the ref is written back
            // unchanged.
            VeevaExtRef binderRef = new VeevaExtRef("12:1:0:CHECKOUT:7");
            Assert.Equal(12, binderRef.DocId);
            Assert.True(binderRef.IsBinder);
            Assert.Equal("12:1:0:CHECKOUT:7", binderRef.ToString());
            Assert.False(new VeevaExtRef("12:1:0:GET:0").IsBinder);
            // Binder id 0 means no binder, and that field is dropped when the ref is written back.
            Assert.Equal("12:1:0:GET", new VeevaExtRef("12:1:0:GET:0").ToString());

            Assert.Equal("12:1:0:GET:7", VeevaVaultUtils.ExtRefWithGetAction("12:1:0:CHECKOUT:7"));
            // Removing the CHECKOUT mode drops the mode field but keeps the binder id:
            // 12:1:0:CHECKOUT:7 becomes 12:1:0:7.
            Assert.Equal("12:1:0:7", VeevaVaultUtils.ExtRefWithoutCheckoutAction("12:1:0:CHECKOUT:7"));
            // Once the mode is stripped, GET and CHECKOUT refs of the same document give equal
            // strings.
            Assert.Equal(VeevaVaultUtils.ExtRefWithoutCheckoutAction("12:1:0:GET"), VeevaVaultUtils.ExtRefWithoutCheckoutAction("12:1:0:CHECKOUT"));
            // Three fields are too few, so the constructor throws ApplicationException.
            Assert.Throws<ApplicationException>(() => new VeevaExtRef("12:1:0"));
        }

        [Fact]
        public void UserIdQueryEscapesTheNameAndReadsTheFirstRow()
        {
            string vql = null;
            // The name checks escaping inside the VQL string literal: the quote becomes \' and the
            // backslash becomes \\.
            ulong id = WithVault(q => { vql = q; return "{\"responseStatus\":\"SUCCESS\",\"data\":[{\"id\":42,\"active__v\":true}]}"; },
                vault => vault.RetrieveUserId("o'brien\\x"));

            Assert.Equal(42UL, id);
            // PAGESIZE 1 limits the query to one row, and the id 42 is read from it.
            Assert.Equal("SELECT id, active__v FROM users WHERE user_name__v = 'o\\'brien\\\\x' PAGESIZE 1", vql);
        }

        [Fact]
        public void ReviewRolesAreQueriedByDocumentAndRoleListsAndGroupedByRole()
        {
            string vql = null;
            var result = WithVault(q =>
                {
                    vql = q;
                    // Two reviewer rows for user 61, on documents 5 and 6, and one group row
                    // collapse into one reviewer__v role. That role lists user 61 once and group
                    // 701 once.
                    return "{\"responseStatus\":\"SUCCESS\",\"responseDetails\":{},\"data\":[" +
                           "{\"document_id\":5,\"role_name__sys\":\"reviewer__v\",\"user__sys\":\"61\",\"group__sys\":null}," +
                           "{\"document_id\":6,\"role_name__sys\":\"reviewer__v\",\"user__sys\":\"61\",\"group__sys\":null}," +
                           "{\"document_id\":6,\"role_name__sys\":\"reviewer__v\",\"user__sys\":null,\"group__sys\":\"701\"}]}";
                },
                vault => vault.GetPrRolesFromDocuments(new[] { 5, 6 }));

            // The role filter lists the six role names from VaultUISettings in the order reviewer,
            // author, contributor, super contributor, author contributor, viewer.
            Assert.Equal("SELECT document_id, role_name__sys, user__sys, group__sys FROM doc_role__sys WHERE document_id CONTAINS (5,6) " +
                         "AND role_name__sys CONTAINS ('reviewer__v','author__c','contributor__c','super_contributor__c','author_contributor__c','viewer__c')", vql);
            Assert.Equal(new[] { 5, 6 }, result.docIds);
            DocumentRole reviewers = Assert.Single(result.roles);
            Assert.Equal(new long[] { 61 }, reviewers.assignedusers);
            Assert.Equal(new long[] { 701 }, reviewers.assignedgroups);
        }

        [Fact]
        public void DocumentIsNotLockedWhenVaultRefusesItsMetadata()
        {
            // A FAILURE response is reported as not locked rather than raised as an exception.
            bool locked = WithVault(q => "{\"responseStatus\":\"FAILURE\",\"errors\":[{\"type\":\"INVALID_DATA\",\"message\":\"Invalid document id 12\"}]}",
                vault => vault.IsDocumentLocked(12));

            Assert.False(locked);
        }

        /// <summary>
        /// Runs the call against a one-request vault on a free local port that answers the posted
        /// VQL (the q form field) with the given JSON.
        /// </summary>
        private static T WithVault<T>(Func<string, string> answer, Func<VaultContext, T> call)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // The task serves a single request, so each call under test may make only one Vault
            // request.
            Task server = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                // The VQL arrives form-encoded in the body; ParseQueryString decodes the q field
                // before it is passed to answer.
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                byte[] json = Encoding.UTF8.GetBytes(answer(HttpUtility.ParseQueryString(body)["q"]));
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(json, 0, json.Length);
                context.Response.Close();
            });
            try
            {
                // These role names are the ones GetPrRolesFromDocuments puts into its role filter.
                VeevaVaultServer server1 = new VeevaVaultServer
                {
                    VaultDNS = "http://127.0.0.1:" + port,
                    Version = "v18.3",
                    VaultUISettings = new VaultUISettings
                    {
                        RoleReviewer = "reviewer__v", RoleAuthor = "author__c", RoleContributor = "contributor__c",
                        RoleSuperContributor = "super_contributor__c", RoleAuthorContributor = "author_contributor__c", RoleViewer = "viewer__c"
                    }
                };
                VaultContext vault = new VaultContext("VeevaVault:Test", server1, "SESSION", "alice", "Test", 1, false);
                T result = call(vault);
                // Waits up to five seconds for the response to be written; the result is returned
                // either way.
                server.Wait(5000);
                return result;
            }
            finally
            {
                // Closing in finally releases the port even when the call throws.
                listener.Close();
            }
        }
    }
}
