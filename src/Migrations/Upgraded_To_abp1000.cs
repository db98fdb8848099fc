/*
 * Converts the FMEventInbox table from a true/false processed flag to a status with retry
 * tracking. Up drops the Processed index and column, renames ProcessedTime to NextRetryTime, and
 * adds a nullable HandledTime plus non-null RetryCount and Status columns defaulting to 0. It then
 * indexes Status with CreationTime. Down reverses these steps in the opposite order.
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
    [Migration("20251203192027_Upgraded_To_abp10.0.0")]
    public partial class Upgraded_To_abp1000 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The index must be dropped first, because SQL Server will not drop a column that an
            // index still references.
            migrationBuilder.DropIndex(
                name: "IX_FMEventInbox_Processed_CreationTime",
                table: "FMEventInbox");

            migrationBuilder.DropColumn(
                name: "Processed",
                table: "FMEventInbox");

            // A rename keeps the stored values, so a row's former ProcessedTime is read afterwards
            // as its NextRetryTime.
            migrationBuilder.RenameColumn(
                name: "ProcessedTime",
                table: "FMEventInbox",
                newName: "NextRetryTime");

            migrationBuilder.AddColumn<DateTime>(
                name: "HandledTime",
                table: "FMEventInbox",
                type: "datetime2",
                nullable: true);

            // The default lets a non-null column be added to a table that already has rows, and
            // each of those rows gets 0.
            migrationBuilder.AddColumn<int>(
                name: "RetryCount",
                table: "FMEventInbox",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Existing rows all get Status 0, whatever their Processed value was.
            migrationBuilder.AddColumn<int>(
                name: "Status",
                table: "FMEventInbox",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Same shape as the dropped index, with Status in place of Processed.
            migrationBuilder.CreateIndex(
                name: "IX_FMEventInbox_Status_CreationTime",
                table: "FMEventInbox",
                columns: new[] { "Status", "CreationTime" });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The index goes first so the Status column can then be dropped.
            migrationBuilder.DropIndex(
                name: "IX_FMEventInbox_Status_CreationTime",
                table: "FMEventInbox");

            migrationBuilder.DropColumn(
                name: "HandledTime",
                table: "FMEventInbox");

            migrationBuilder.DropColumn(
                name: "RetryCount",
                table: "FMEventInbox");

            migrationBuilder.DropColumn(
                name: "Status",
                table: "FMEventInbox");

            migrationBuilder.RenameColumn(
                name: "NextRetryTime",
                table: "FMEventInbox",
                newName: "ProcessedTime");

            // Restored rows all read false, because Status is not translated back into Processed.
            migrationBuilder.AddColumn<bool>(
                name: "Processed",
                table: "FMEventInbox",
                type: "bit",
                nullable: false,
                defaultValue: false);

            migrationBuilder.CreateIndex(
                name: "IX_FMEventInbox_Processed_CreationTime",
                table: "FMEventInbox",
                columns: new[] { "Processed", "CreationTime" });
        }
    }
}
