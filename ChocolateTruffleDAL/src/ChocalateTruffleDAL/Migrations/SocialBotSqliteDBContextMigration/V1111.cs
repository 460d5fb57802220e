/*
 * Adds a non-null boolean flag to SocialChannels on upgrade and removes it on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <inheritdoc />
    public partial class V1111 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQLite stores the bool as INTEGER, and existing channels get 0, so they read back as
            // false until the flag is set.
            migrationBuilder.AddColumn<bool>(
                name: "UseXMLRPC",
                table: "SocialChannels",
                type: "INTEGER",
                nullable: false,
                defaultValue: false);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback loses every channel's flag value.
            migrationBuilder.DropColumn(
                name: "UseXMLRPC",
                table: "SocialChannels");
        }
    }
}
