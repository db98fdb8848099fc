using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Volo.Abp.EntityFrameworkCore;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20210403155101_Upgraded_To_abp_v4.3.0-rc.1")]
    public partial class Upgraded_To_abp_v430rc1 : Migration
    {
    }
}
