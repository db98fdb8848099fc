/*
 * Adds a nullable Url column of up to 512 characters to the CmsComments table for FMDbContext, and
 * drops it on rollback.
 */
#nullable disable

using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20230724135150_Upgraded_To_abp7.3.0")]
    public partial class Upgraded_To_abp730 : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing rows need no default value.
            migrationBuilder.AddColumn<string>(
                name: "Url",
                table: "CmsComments",
                type: "nvarchar(512)",
                maxLength: 512,
                nullable: true);
        }
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Any Url values stored since Up ran are lost.
            migrationBuilder.DropColumn(
                name: "Url",
                table: "CmsComments");
        }
    }
}
