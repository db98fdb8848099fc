/*
 * An Entity Framework Core migration bound to FMDbContext: applying it changes nothing in the
 * schema, while reverting it drops three Cms tables and removes one column each from two remaining
 * Cms tables.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20240905120000_Upgraded_To_abp8.3.0")]
    public partial class Upgraded_To_abp830 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping a table deletes its rows, and reapplying Up recreates nothing because Up is
            // empty.
            migrationBuilder.DropTable(
                name: "CmsFaqQuestions");

            migrationBuilder.DropTable(
                name: "CmsFaqSections");

            migrationBuilder.DropTable(
                name: "CmsUserMarkedItems");

            // These tables stay, so only the dropped columns' values are lost.
            migrationBuilder.DropColumn(
                name: "IsRegex",
                table: "CmsShortenedUrls");

            migrationBuilder.DropColumn(
                name: "IsApproved",
                table: "CmsComments");
        }
    }


}
