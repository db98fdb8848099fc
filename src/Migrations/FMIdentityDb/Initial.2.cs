using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations.FMIdentityDb
{
    public partial class Initial : Migration
    {
        /// <summary>
        /// Empty constructor; EF Core instantiates migrations through a parameterless constructor.
        /// </summary>
        public Initial() {}
    }
}
