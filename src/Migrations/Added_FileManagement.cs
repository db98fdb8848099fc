/*
 * Entity Framework Core migration for FMDbContext; the attributes link it to that context and give
 * it an ID, and rolling it back removes the FileManFiles table.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20221101173322_Added_FileManagement")]
    public partial class Added_FileManagement : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
        }

        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back past this migration deletes the FileManFiles table along with every row
            // in it.
            migrationBuilder.DropTable(
                name: "FileManFiles");
        }
    }
}
