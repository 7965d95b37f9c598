/*
 * Exercises the SCIM side: ScimFilter parsing, the conversion between ScimUserDto/ScimGroupDto and
 * SubjectDTO/WorkgroupDTO, and UsersController's PATCH and PUT actions. The controller tests put a
 * LoginContextDTO on the request, call the action directly and then read the SOAP request bodies
 * the shared fake recorded. Answers for each SOAP operation are placed in the fake's Answers map
 * beforehand. The fake, with its Answers and Calls, lives for the whole collection, so each test
 * sets the answers it needs and counts calls from a starting value.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Results;
using AuthLib.TaraWS;
using SCIM.Controllers;
using SCIM.DTOs;
using SCIM.Misc;
using System.Collections.Generic;
using Xunit;

namespace Tara.Tests.Scim
{
    /// <summary>
    /// SCIM filter parsing, the mapping between SCIM users/groups and the TaraWS DTOs, and PATCH
    /// operations applied to a user through UsersController and the TaraWS SOAP client.
    /// </summary>
    [Collection("Scim")]
    public class ScimUserAndGroupTests
    {
        /// <summary>
        /// Subject XML as the fake returns it: an LDAP source and an active SCIM source with id 5,
        /// the id the patch requests use.
        /// </summary>
        private const string Subject =
            "<ObjectId>42</ObjectId><FullName>Jan van Dijk</FullName><MailAddress>jan@example.org</MailAddress><CultureName>nl-NL</CultureName>" +
            "<LoginSources><SubjectExtSourceDTO><ObjectId>4</ObjectId><SubjectRef>other</SubjectRef><ExtSource>LDAP</ExtSource></SubjectExtSourceDTO>" +
            "<SubjectExtSourceDTO><ObjectId>5</ObjectId><SubjectId>42</SubjectId><SubjectRef>jvd</SubjectRef><ExtRef>ext-5</ExtRef><ExtSource>SCIM</ExtSource><Active>true</Active></SubjectExtSourceDTO></LoginSources>" +
            "<Active>true</Active><HomeWorkgroupId>1</HomeWorkgroupId>";

        private readonly FakeTaraService _tara;

        public ScimUserAndGroupTests(FakeTaraService tara)
        {
            _tara = tara;
        }

        [Fact]
        public void Filter_SplitsFieldOperatorAndQuotedValue()
        {
            var filter = new ScimFilter("userName eq \"Jan van Dijk\"");
            // The field name is lower-cased, while the value keeps its case and inner spaces and
            // loses its quotes.
            Assert.Equal(new[] {"username", "eq", "Jan van Dijk"}, new[] {filter.Field, filter.Operator, filter.Value});

            // A bare * value reads as empty, a filter built without text gets the None operator, a
            // blank one a null operator, and an operator with no value throws ScimFilterException.
            Assert.Equal(string.Empty, new ScimFilter("userName co \"*\"").Value);
            Assert.Equal(ScimFilter.None, new ScimFilter().Operator);
            Assert.Null(new ScimFilter(" ").Operator);
            Assert.Throws<ScimFilterException>(() => new ScimFilter("userName pr"));
        }

        [Fact]
        public void User_MapsFromAndToSubjectThroughTheScimLoginSource()
        {
            var subject = new SubjectDTO
            {
                ObjectId = 42, FullName = "Jan van Dijk", MailAddress = "jan@example.org", CultureName = "nl-NL",
                LoginSources = new[]
                {
                    new SubjectExtSourceDTO {ObjectId = 4, SubjectRef = "other", ExtSource = "LDAP"},
                    new SubjectExtSourceDTO {ObjectId = 5, ExtRef = "ext-5", ExtSource = "SCIM", Active = true}
                }
            };

            // Only the source whose ExtSource is SCIM is read, so its ObjectId 5 becomes the SCIM
            // id instead of the subject's 42, and the LDAP source plays no part.
            var user = new ScimUserDto(subject);

            // The SCIM login source gives id, user name (ExtRef when SubjectRef is missing) and state.
            Assert.Equal(new[] {"5", "ext-5", "ext-5"}, new[] {user.Id, user.Username, user.ExternalId});
            Assert.True(user.Active);
            // The full name splits at the first space, so the remaining two words both go to the
            // family name.
            Assert.Equal(new[] {"Jan", "van Dijk"}, new[] {user.Name.GivenName, user.Name.FamilyName});
            Assert.Equal("jan@example.org", user.Emails.Single(e => e.Primary).Value);

            user.DisplayName = "J. van Dijk";
            user.ExternalId = string.Empty;
            var back = user.GetSubjectDto("SCIM");

            // The subject id 42 comes back, and FullName is taken from DisplayName, not from the
            // name parts.
            Assert.Equal(new object[] {42, "J. van Dijk", "jan@example.org", 1}, new object[] {back.ObjectId, back.FullName, back.MailAddress, back.HomeWorkgroupId});
            // Only the SCIM source is written back; the LDAP source is left out.
            var source = Assert.Single(back.LoginSources);
            // An empty external id falls back to the user name.
            Assert.Equal(new object[] {5, "SCIM", "ext-5", "ext-5"}, new object[] {source.ObjectId, source.ExtSource, source.SubjectRef, source.ExtRef});

            user.Id = "abc";
            // The SCIM id is parsed as a number, so a non-numeric id makes the conversion throw
            // FormatException.
            Assert.Throws<FormatException>(() => user.GetSubjectDto("SCIM"));
        }

        [Fact]
        public void Group_MapsWorkgroupAndPlacesItUnderTheParentGroup()
        {
            var group = new ScimGroupDto(new WorkgroupDTO {ObjectId = 7, WorkgroupName = "Writers", ExtRef = "wg-7", ParentWorkgroupId = 9});

            Assert.Equal(new object[] {7, "Writers", "wg-7"}, new object[] {group.Id, group.DisplayName, group.ExternalId});
            // Members stays null when the group is built from a workgroup alone.
            Assert.Null(group.Members);

            var workgroup = group.GetWorkgroupDto();
            Assert.Equal(new object[] {7, "Writers", "wg-7", 2}, new object[] {workgroup.ObjectId, workgroup.WorkgroupName, workgroup.ExtRef, workgroup.ParentWorkgroupId});
        }

        [Fact]
        public void Patch_AppliesNameAndEmailToTheSubjectAndRejectsUnknownPaths()
        {
            _tara.Answers["GetSubjectBySubjectExtSourceId"] = "<GetSubjectBySubjectExtSourceIdResult>" + Subject + "</GetSubjectBySubjectExtSourceIdResult>";
            _tara.Answers["SaveSubject"] = "<SaveSubjectResult>42</SaveSubjectResult>";

            // Op names match regardless of case, as the capitalised Replace shows; the email path
            // picks the work address through a filter in brackets.
            var result = Patch(
                new ScimOperationDto {Op = "Replace", Path = "name.familyName", Value = "Jansen"},
                new ScimOperationDto {Op = "add", Path = "emails[type eq \"work\"].value", Value = "jj@example.org"});

            Assert.IsType<OkResult>(result);
            var saved = LastCall("SaveSubject");
            // The login context id taken from the request property is sent along with the save.
            Assert.Contains("<loginContextId>ctx-1</loginContextId>", saved);
            // Replacing the family name rebuilds FullName from the kept given name and the new
            // family name.
            Assert.Contains("<FullName>Jan Jansen</FullName>", saved);
            Assert.Contains("<MailAddress>jj@example.org</MailAddress>", saved);
            Assert.Contains("<ObjectId>5</ObjectId><SubjectId>0</SubjectId><SubjectRef>jvd</SubjectRef><ExtRef>ext-5</ExtRef>", saved);

            var saves = _tara.Calls.Count(c => c.Key == "SaveSubject");
            // An unknown path answers 400 Bad Request and drops the whole patch, so no SaveSubject
            // call is made.
            Assert.IsType<BadRequestResult>(Patch(new ScimOperationDto {Op = "replace", Path = "nickName", Value = "JJ"}));
            Assert.Equal(saves, _tara.Calls.Count(c => c.Key == "SaveSubject"));
        }

        [Fact]
        public void Put_ChangingOnlyTheLoginSource_AddsTheGroupsToTheUpdatedUser()
        {
            _tara.Answers["GetSubjectBySubjectExtSourceId"] = "<GetSubjectBySubjectExtSourceIdResult>" +
                "<ObjectId>42</ObjectId><FullName>Jan van Dijk</FullName><MailAddress>jan@example.org</MailAddress><CultureName>nl-NL</CultureName><UserType>Default</UserType>" +
                "<LoginSources><SubjectExtSourceDTO><ObjectId>5</ObjectId><SubjectId>42</SubjectId><SubjectRef>jvd</SubjectRef><ExtRef>ext-5</ExtRef><ExtSource>SCIM</ExtSource><Active>true</Active></SubjectExtSourceDTO></LoginSources>" +
                "<Active>true</Active><HomeWorkgroupId>1</HomeWorkgroupId></GetSubjectBySubjectExtSourceIdResult>";
            // The login source save answers with the same id 5, so the user keeps SCIM id 5.
            _tara.Answers["SaveSubjectExtSource"] = "<SaveSubjectExtSourceResult>5</SaveSubjectExtSourceResult>";
            // Everything matches the stored subject except ExternalId, which moves from ext-5 to
            // ext-6, and the group list names workgroup 9.
            var user = new ScimUserDto
            {
                Id = "5", Username = "jvd", ExternalId = "ext-6", DisplayName = "Jan van Dijk", Active = true, Locale = "nl-NL",
                Groups = new List<ScimValue> {new ScimValue {Value = "9"}}
            };
            user.Emails.Add(new ScimEmail {Value = "jan@example.org", Primary = true});
            var controller = new UsersController
            {
                Request = new HttpRequestMessage(HttpMethod.Put, "http://localhost/Users/5"),
                Configuration = new HttpConfiguration()
            };
            controller.Request.Properties["LoginContext"] = new LoginContextDTO {ContextId = "ctx-1"};

            // Update takes a numeric id; after the login source is saved, the listed group is
            // still added, seen as a SaveWorkgroupMember call with workgroup 9 and subject 42.
            Assert.IsType<OkNegotiatedContentResult<ScimUserDto>>(controller.Update(5, user));
            var member = LastCall("SaveWorkgroupMember");
            Assert.Contains("<WorkgroupId>9</WorkgroupId>", member);
            Assert.Contains("<SubjectId>42</SubjectId>", member);

            // A PUT that repeats the stored data saves nothing and still answers OK.
            user.ExternalId = "ext-5";
            Assert.IsType<OkNegotiatedContentResult<ScimUserDto>>(controller.Update(5, user));
        }

        /// <summary>
        /// Builds a new PATCH controller each time, with the login context under the same
        /// LoginContext key the authorization attribute fills; unlike Update, Modify takes the id
        /// as a string.
        /// </summary>
        private IHttpActionResult Patch(params ScimOperationDto[] operations)
        {
            var controller = new UsersController
            {
                Request = new HttpRequestMessage(new HttpMethod("PATCH"), "http://localhost/Users/5"),
                Configuration = new HttpConfiguration()
            };
            controller.Request.Properties["LoginContext"] = new LoginContextDTO {ContextId = "ctx-1"};

            var dto = new ScimOperationsDto();
            dto.Operations.AddRange(operations);
            return controller.Modify("5", dto);
        }

        /// <summary>
        /// Returns the body of the newest recorded call of that operation, enumerated under a lock
        /// on the Calls list; Last throws InvalidOperationException when there is none.
        /// </summary>
        private string LastCall(string operation)
        {
            lock (_tara.Calls)
                return _tara.Calls.Last(c => c.Key == operation).Value;
        }
    }
}
