/*
 * Entity Framework Core migration that creates the FMAttachments table on Up and removes it on
 * Down. Each row ties a file, via FileId, to a record identified by an EntityType string plus an
 * EntityId, with an optional tenant, group, MIME type and an ordering number.
 */
#nullable disable

namespace Zaltavan.FM.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using System;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Zaltavan.FM.EntityFrameworkCore;

    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20231120120000_Added_Attachment")]
    public partial class Added_Attachment : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Column types target SQL Server. No foreign keys are declared, so the EntityType and
            // EntityId pair can refer to rows of any table. TenantId is nullable, so rows may
            // exist without a tenant.
            migrationBuilder.CreateTable(
                name: "FMAttachments",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    TenantId = table.Column<Guid>(type: "uniqueidentifier", nullable: true),
                    Name = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true),
                    Description = table.Column<string>(type: "nvarchar(512)", maxLength: 512, nullable: true),
                    EntityType = table.Column<string>(type: "nvarchar(64)", maxLength: 64, nullable: false),
                    EntityId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    Group = table.Column<string>(type: "nvarchar(32)", maxLength: 32, nullable: true),
                    FileId = table.Column<Guid>(type: "uniqueidentifier", nullable: false),
                    DisplayOrder = table.Column<int>(type: "int", nullable: false),
                    MimeType = table.Column<string>(type: "nvarchar(128)", maxLength: 128, nullable: true)
                },
                constraints: table =>
                {
                    // Id is the only key; no index or unique constraint covers the entity or file
                    // columns.
                    table.PrimaryKey("PK_FMAttachments", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops the table with all stored attachment rows.
            migrationBuilder.DropTable(
                name: "FMAttachments");
        }
    }
}
