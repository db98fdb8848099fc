using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    public partial class UpgradedToabp711 : Migration
    {
    }
}
