using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    public partial class Initial_FM_Entities : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The mapping table goes first so any foreign key it holds to account books or charge
            // items cannot block dropping those tables.
            migrationBuilder.DropTable(name: "FMAccountBookChargeItemMappings");

            migrationBuilder.DropTable(name: "FMAccountBooks");

            migrationBuilder.DropTable(name: "FMChargeItems");

            // Statement items are dropped before statements for the same reason.
            migrationBuilder.DropTable(name: "FMStatementItems");

            migrationBuilder.DropTable(name: "FMChargeCategories");

            migrationBuilder.DropTable(name: "FMPaymentMethods");

            migrationBuilder.DropTable(name: "FMStatements");
        }
    }
}
