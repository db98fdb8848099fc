/*
 * Changes the schema of the database behind FMDbContext. Up adds two nullable, length-limited
 * string columns and a non-unique index on FileManFiles.ParentId. Down removes all three,
 * returning the schema to its earlier shape. EF Core runs Up when the migration is applied and
 * Down when it is reverted.
 */
#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations;

/// <inheritdoc />
[DbContext(typeof(FMDbContext))]
[Migration("20250927182220_Upgraded_To_abp9.3.4")]
public partial class Upgraded_To_abp934 : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The column is nullable, so existing rows need no default value and the column can be
        // added to tables that already hold data.
        migrationBuilder.AddColumn<string>(
            name: "ApplicationName",
            table: "FMBackgroundJobs",
            type: "nvarchar(96)",
            maxLength: 96,
            nullable: true);

        migrationBuilder.AddColumn<string>(
            name: "RequiredPermissionName",
            table: "CmsMenuItems",
            type: "nvarchar(128)",
            maxLength: 128,
            nullable: true);

        migrationBuilder.CreateIndex(
            name: "IX_FileManFiles_ParentId",
            table: "FileManFiles",
            column: "ParentId");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The index is dropped first, undoing Up's last step. The column drops do not depend on it
        // because the index covers only ParentId.
        migrationBuilder.DropIndex(
            name: "IX_FileManFiles_ParentId",
            table: "FileManFiles");

        migrationBuilder.DropColumn(
            name: "ApplicationName",
            table: "FMBackgroundJobs");

        migrationBuilder.DropColumn(
            name: "RequiredPermissionName",
            table: "CmsMenuItems");
    }
}
