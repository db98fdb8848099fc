using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Zaltavan.FM.EntityFrameworkCore;

namespace Zaltavan.FM.Migrations
{
    public partial class Initial_FM_Entities
        : Migration
    {
        public Initial_FM_Entities()
        {
        }
    }
}
