using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

#nullable disable

namespace Zaltavan.FM.Migrations
{
    [DbContext(typeof(FMDbContext))]
    [Migration("20221101173322_Added_FileManagement")]
    public partial class Added_FileManagement : Migration
    {
    }
}
