/*
 * Adds the FMAccountBookRelations and FMFiscalYears tables in Up and removes both in Down. EF Core
 * applies migrations in the order of the 14-digit timestamp that starts the id, so this one runs
 * after the earlier FM migrations. Neither table has foreign keys or indexes beyond its primary
 * key.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20261214185037_Added_FiscalYear_AccountBookRelation")]
    public partial class Added_FiscalYear_AccountBookRelation : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // MasterId and SlaveId are plain required Guids with no foreign key, so rows can name
            // books that do not exist; AccountBookRelationRepositoryTests inserts random ids.
            // RelationType is stored as its int value, and TenantId is nullable.
            migrationBuilder.CreateTable(
                name: "FMAccountBookRelations",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    MasterId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    SlaveId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    RelationType = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMAccountBookRelations", x => x.Id);
                });

            // Only Name, StartDate, EndDate and IsActive are required. The text columns are capped
            // at 128 characters, and Code at 32.
            migrationBuilder.CreateTable(
                name: "FMFiscalYears",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: false),
                    Alias = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    DisplayName = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    Code = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: true),
                    StartDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    EndDate = table.Column<DateTime>(type: "datetime2", nullable: false),
                    IsActive = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_FMFiscalYears", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nothing references either table, so the drop order does not matter here.
            migrationBuilder.DropTable(
                name: "FMAccountBookRelations");

            migrationBuilder.DropTable(
                name: "FMFiscalYears");
        }
    }
}
