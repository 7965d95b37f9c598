/*
 * Describes the User and Group schemas this service advertises, in SCIM attribute-definition form.
 * The schemas are built in code the first time the collection is read empty, and they are served
 * whole or looked up by schema URN. Attributes that are not set explicitly keep whatever values
 * ScimAttributeDto starts with, so definitions vary in which flags they state. The attribute names
 * line up with the JSON names that ScimUserDto and the group DTO use.
 */
using System.Linq;
using System.Web.Http;
using SCIM.DTOs;

namespace SCIM.Controllers
{
	[RoutePrefix("Schemas")]
	public class SchemasController : ApiController
	{
		/// <summary>
		/// Web API creates a controller per request, so this collection starts empty each time and
		/// PopulateSchemas runs on every call.
		/// </summary>
		private readonly ScimCollection<ScimSchemaDto> _supportedSchemas = new ScimCollection<ScimSchemaDto>();

		public IHttpActionResult Get()
		{
			if (_supportedSchemas.TotalResults == 0)
			{
				PopulateSchemas();
			}

			return Ok(_supportedSchemas);
		}

		[Route("{schemaType}")]
		public IHttpActionResult Get(string schemaType)
		{
			if (_supportedSchemas.TotalResults == 0)
			{
				PopulateSchemas();
			}
			// Id is compared exactly against the full URN. For example,
			// urn:ietf:params:scim:schemas:core:2.0:Group returns the Group schema, while "Group"
			// returns Ok with null.
			return Ok(_supportedSchemas.Resources.SingleOrDefault(schema => schema.Id == schemaType));
		}

		private void PopulateSchemas()
		{
			// The brace form without new, used for Attributes, SubAttributes and CanonicalValues,
			// calls Add on the collection the DTO already holds rather than assigning a new one.
			_supportedSchemas.Add(
				new ScimSchemaDto
				{
					Id = "urn:ietf:params:scim:schemas:core:2.0:User",
					Name = "User",
					Description = "User account",
					Attributes = {
						new ScimAttributeDto
						{
							// userName corresponds to ScimUserDto.Username, which is serialised
							// under this name. It is required and has server uniqueness.
							Name = "userName",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
							MultiValued = false,
							Description = "User",
							Required = true,
							CaseExact = false,
							Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
							Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
							Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.Server
						},
						new ScimAttributeDto {
							Name = "name",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.Complex,
							MultiValued = false,
							Description = "Name",
							Required = false,
							SubAttributes = {
								new ScimAttributeDto
								{
									// formatted is the value ScimUserDto.GetSubjectDto falls back
									// on for the subject's full name when displayName is blank.
									Name = "formatted",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									Description = "Formatted full name",
									Required = false,
									CaseExact = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
									Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
								},
								new ScimAttributeDto
								{
									Name = "familyName",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									Description = "Family name",
									Required = false,
									CaseExact = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
									Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
								},
								new ScimAttributeDto
								{
									Name = "givenName",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									Description = "Given name",
									Required = false,
									CaseExact = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
									Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
								}
							}
						},
						new ScimAttributeDto
						{
							Name = "locale",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
							MultiValued = false,
							Description = "Locale of the user",
							Required = false,
							CaseExact = false,
							Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
							Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
							Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
						},
						new ScimAttributeDto
						{
							Name = "active",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.Boolean,
							MultiValued = false,
							Description = "Is user active",
							Required = false,
							Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
							Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
						},
						new ScimAttributeDto
						{
							Name = "emails",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.Complex,
							MultiValued = true,
							Description = "Emails for the user",
							Required = true,
							SubAttributes = {
								new ScimAttributeDto
								{
									// When a subject is built from a user, only the first email's
									// value is kept, as the mail address.
									Name = "value",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									CaseExact = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
									Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
								},
								new ScimAttributeDto
								{
									Name = "type",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									Required = false,
									CaseExact = false,
									CanonicalValues = {"work", "home", "other"}
								},
								new ScimAttributeDto
								{
									Name = "primary",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.Boolean,
									MultiValued = false,
									Description = "Indicates if it's the primary email address",
									Required = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
								}
							},
							Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
							Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
							Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
						}
					}
				}
			);

			// The Group schema declares only displayName and members, and neither is marked
			// required.
			_supportedSchemas.Add(
				new ScimSchemaDto
				{
					Id = "urn:ietf:params:scim:schemas:core:2.0:Group",
					Name = "Group",
					Description = "Group",
					Attributes = {
						new ScimAttributeDto
						{
							// displayName is what the group create action checks for an existing
							// name and what eq and co filters match against.
							Name = "displayName",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
							MultiValued = false,
							Description = "Group name",
							Required = false,
							CaseExact = false,
							Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.ReadWrite,
							Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
							Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
						},
						new ScimAttributeDto
						{
							Name = "members",
							Type = ScimAttributeDto.ScimAttributeTypeEnum.Complex,
							MultiValued = true,
							Description = "List of members in this group",
							Required = false,
							SubAttributes =
							{
								new ScimAttributeDto
								{
									// value is marked immutable. The group controller parses it as
									// an integer external-source id to find the subject.
									Name = "value",
									Type = ScimAttributeDto.ScimAttributeTypeEnum.String,
									MultiValued = false,
									Description = "Identifier of the member of this group",
									Required = false,
									CaseExact = false,
									Mutability = ScimAttributeDto.ScimAttributeMutabilityEnum.Immutable,
									Returned = ScimAttributeDto.ScimAttributeReturnedEnum.Default,
									Uniqueness = ScimAttributeDto.ScimAttributeUniquenessEnum.None
								}
							}
						}
					}
				});
		}
	}
}
