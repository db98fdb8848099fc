/*
 * Defines an Entity Framework Core migration that is bound to FMDbContext through the DbContext
 * attribute and identified by the ID in the Migration attribute. Its Up step makes no schema
 * change. Its Down step drops the FM, IdentityServer and Saas tables one call at a time, in a
 * fixed order. Migration tooling calls Up when it applies the migration and Down when it reverts
 * it, and the class holds no state of its own.
 */
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20201205163325_Initial")]
    public partial class Initial : Migration
    {
        /// <summary>
        /// Contains no operations, so applying this migration only records its ID in the migrations
        /// history table that Entity Framework Core keeps; the tables that Down removes are not
        /// created here.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <summary>
        /// Runs when the database is reverted past this migration. Each DropTable call becomes its
        /// own drop operation, and the operations run in the order listed.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable("FMBackgroundJobs");

            migrationBuilder.DropTable("FMBlobs");

            migrationBuilder.DropTable("FMClaimTypes");

            migrationBuilder.DropTable("FMFeatureValues");

            migrationBuilder.DropTable("FMLanguages");

            migrationBuilder.DropTable("FMLanguageTexts");

            migrationBuilder.DropTable("FMLinkUsers");

            migrationBuilder.DropTable("FMOrganizationUnitRoles");

            migrationBuilder.DropTable("FMPermissionGrants");

            migrationBuilder.DropTable("FMRoleClaims");

            migrationBuilder.DropTable("FMSecurityLogs");

            migrationBuilder.DropTable("FMSettings");

            migrationBuilder.DropTable("FMTextTemplateContents");

            migrationBuilder.DropTable("FMUserClaims");

            migrationBuilder.DropTable("FMUserLogins");

            migrationBuilder.DropTable("FMUserOrganizationUnits");

            migrationBuilder.DropTable("FMUserRoles");

            migrationBuilder.DropTable("FMUserTokens");

            migrationBuilder.DropTable("IdentityServerApiResourceClaims");

            migrationBuilder.DropTable("IdentityServerApiResourceProperties");

            migrationBuilder.DropTable("IdentityServerApiResourceScopes");

            migrationBuilder.DropTable("IdentityServerApiResourceSecrets");

            migrationBuilder.DropTable("IdentityServerApiScopeClaims");

            migrationBuilder.DropTable("IdentityServerApiScopeProperties");

            migrationBuilder.DropTable("IdentityServerClientClaims");

            migrationBuilder.DropTable("IdentityServerClientCorsOrigins");

            migrationBuilder.DropTable("IdentityServerClientGrantTypes");

            migrationBuilder.DropTable("IdentityServerClientIdPRestrictions");

            migrationBuilder.DropTable("IdentityServerClientPostLogoutRedirectUris");

            migrationBuilder.DropTable("IdentityServerClientProperties");

            migrationBuilder.DropTable("IdentityServerClientRedirectUris");

            migrationBuilder.DropTable("IdentityServerClientScopes");

            migrationBuilder.DropTable("IdentityServerClientSecrets");

            migrationBuilder.DropTable("IdentityServerDeviceFlowCodes");

            migrationBuilder.DropTable("IdentityServerIdentityResourceClaims");

            migrationBuilder.DropTable("IdentityServerIdentityResourceProperties");

            migrationBuilder.DropTable("IdentityServerPersistedGrants");

            migrationBuilder.DropTable("SaasEditions");

            migrationBuilder.DropTable("SaasTenantConnectionStrings");

            // The tables from here to the end are dropped after all the others. If an earlier
            // table holds a foreign key that references one of them, dropping that table first
            // would be rejected by the database, so drops of referencing tables belong above this
            // line.
            migrationBuilder.DropTable("FMBlobContainers");

            migrationBuilder.DropTable("FMOrganizationUnits");

            migrationBuilder.DropTable("FMRoles");

            migrationBuilder.DropTable("FMUsers");

            migrationBuilder.DropTable("IdentityServerApiResources");

            migrationBuilder.DropTable("IdentityServerApiScopes");

            migrationBuilder.DropTable("IdentityServerClients");

            migrationBuilder.DropTable("IdentityServerIdentityResources");

            // Dropped last, so keep any table that references SaasTenants above this call.
            migrationBuilder.DropTable("SaasTenants");
        }
    }
}
