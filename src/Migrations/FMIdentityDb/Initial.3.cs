using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations.FMIdentityDb
{
    [DbContext(typeof(FMIdentityDbContext))]
    [Migration("20210106173810_Initial")]
    public partial class Initial : Migration
    {
    }
}
