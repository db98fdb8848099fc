#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(FMDbContext))]
    [Migration("20250927182220_Upgraded_To_abp9.3.4")]
    public partial class Upgraded_To_abp934 : Migration
    {
    }
}
