using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    public partial class Added_FileManagement : Migration
    {
        /// <summary>
        /// Rolling back drops FileManFiles entirely, so every stored file record is lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "FileManFiles");
        }
    }
}
