/*
 * An Entity Framework Core migration tied to FMDbContext. Applying it changes nothing, while
 * reverting it drops six tables and the CmsPages IsHomePage column.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations;

[DbContext(typeof(FMDbContext))]
[Migration("20230227180201_Upgraded_To_abp7.0.3")]
public partial class Upgraded_To_abp703 : Migration
{
    /// <summary>
    /// With an empty body, applying this migration only records it as applied.
    /// </summary>
    protected override void Up(MigrationBuilder migrationBuilder)
    {
    }

    /// <summary>
    /// Reverting deletes these tables and the column one by one, and the data they hold is lost.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(
            name: "FMFeatureGroups");

        migrationBuilder.DropTable(
            name: "FMFeatures");

        migrationBuilder.DropTable(
            name: "FMLocalizationResources");

        migrationBuilder.DropTable(
            name: "FMLocalizationTexts");

        migrationBuilder.DropTable(
            name: "GdprInfo");

        migrationBuilder.DropTable(
            name: "GdprRequests");

        migrationBuilder.DropColumn(
            name: "IsHomePage",
            table: "CmsPages");
    }
}
