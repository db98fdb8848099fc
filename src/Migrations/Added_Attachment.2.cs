using Microsoft.EntityFrameworkCore.Migrations;

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    public partial class Added_Attachment : Migration
    {
    }
}
