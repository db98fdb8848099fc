/*
 * Schema migration for the FMDbContext model: Up makes the FMLanguages CultureName index
 * non-unique and adds a required integer EntityVersion column to CmsPages and CmsBlogPosts, and
 * Down reverses each step.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20230502172626_Upgraded_To_abp7.1.1")]
    public partial class Upgraded_To_abp711 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index has to be dropped before it can be recreated with different uniqueness,
            // and Down follows the same drop-then-create order.
            migrationBuilder.DropIndex(
                name: "IX_FMLanguages_CultureName",
                table: "FMLanguages");

            // Existing rows receive EntityVersion 0, since a non-nullable column needs a value
            // when it is added.
            migrationBuilder.AddColumn<int>(
                name: "EntityVersion",
                table: "CmsPages",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "EntityVersion",
                table: "CmsBlogPosts",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // No unique flag here, so several FMLanguages rows may share a CultureName after Up.
            migrationBuilder.CreateIndex(
                name: "IX_FMLanguages_CultureName",
                table: "FMLanguages",
                column: "CultureName");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropIndex(
                name: "IX_FMLanguages_CultureName",
                table: "FMLanguages");

            migrationBuilder.DropColumn(
                name: "EntityVersion",
                table: "CmsPages");

            migrationBuilder.DropColumn(
                name: "EntityVersion",
                table: "CmsBlogPosts");

            // Restoring uniqueness fails if duplicate CultureName values were stored after Up ran.
            migrationBuilder.CreateIndex(
                name: "IX_FMLanguages_CultureName",
                table: "FMLanguages",
                column: "CultureName",
                unique: true);
        }
    }
}
