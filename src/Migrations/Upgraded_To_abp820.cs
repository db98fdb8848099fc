/*
 * An Entity Framework Core migration that drops the FlagIcon column from FMLanguages when applied
 * and adds it back as a nullable 48-character nvarchar column when reverted.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20240708092331_Upgraded_To_abp8.2.0")]
    public partial class Upgraded_To_abp820 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every stored flag icon value, and reverting does not
            // bring those values back.
            migrationBuilder.DropColumn(
                name: "FlagIcon",
                table: "FMLanguages");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing rows can take it without a default, so
            // every row has null here after a revert.
            migrationBuilder.AddColumn<string>(
                name: "FlagIcon",
                table: "FMLanguages",
                type: "nvarchar(48)",
                maxLength: 48,
                nullable: true);
        }
    }
}
