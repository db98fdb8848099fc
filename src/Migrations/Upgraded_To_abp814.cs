using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations;

/// <summary>
/// Empty migration: empty Up and Down overrides, so applying or reverting it changes no schema.
/// </summary>
[DbContext(typeof(FMDbContext))]
[Migration("20240624142716_Upgraded_To_abp8.1.4")]
public partial class Upgraded_To_abp814 : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
    }
}
