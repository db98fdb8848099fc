using Microsoft.EntityFrameworkCore.Migrations;

namespace Zaltavan.FM.Migrations
{
    public partial class Separate_Ids : Migration
    {
    }
}
