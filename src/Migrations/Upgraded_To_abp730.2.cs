using Microsoft.EntityFrameworkCore.Migrations;
#nullable disable

namespace Zaltavan.FM.Migrations
{
    public partial class Upgraded_To_abp730 : Migration
    {
    }
}
