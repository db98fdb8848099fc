#nullable disable

namespace Zaltavan.FM.Migrations
{
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    using Zaltavan.FM.EntityFrameworkCore;

    /// <inheritdoc />
    public partial class Added_Attachment : Migration
    {
        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back drops FMAttachments with every row in it; attachment records are not
            // kept, so back them up first.
            migrationBuilder.DropTable(
                name: "FMAttachments");
        }
    }
}
