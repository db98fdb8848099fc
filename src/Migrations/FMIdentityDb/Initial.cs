/*
 * Entity Framework Core migration for the identity context whose Up step is empty, so applying it
 * changes no schema, while its Down step drops thirteen FM tables.
 */
#nullable disable
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations.FMIdentityDb
{
    [DbContext(typeof(FMIdentityDbContext))]
    [Migration("20210106173810_Initial")]
    public partial class Initial : Migration
    {
        /// <summary>
        /// Because this is empty, applying the migration only records it in EF Core's migrations
        /// history table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "FMClaimTypes");

            migrationBuilder.DropTable(
                name: "FMLinkUsers");

            migrationBuilder.DropTable(
                name: "FMOrganizationUnitRoles");

            migrationBuilder.DropTable(
                name: "FMRoleClaims");

            migrationBuilder.DropTable(
                name: "FMSecurityLogs");

            migrationBuilder.DropTable(
                name: "FMUserClaims");

            migrationBuilder.DropTable(
                name: "FMUserLogins");

            migrationBuilder.DropTable(
                name: "FMUserOrganizationUnits");

            migrationBuilder.DropTable(
                name: "FMUserRoles");

            migrationBuilder.DropTable(
                name: "FMUserTokens");

            // FMOrganizationUnits, FMRoles and FMUsers are dropped last because a table can't be
            // dropped while another table's foreign key still references it, so keep any table
            // that points at them above these calls.
            migrationBuilder.DropTable(
                name: "FMOrganizationUnits");

            migrationBuilder.DropTable(
                name: "FMRoles");

            migrationBuilder.DropTable(
                name: "FMUsers");
        }
    }
}
