/*
 * Adds a required text column for an image-generation prompt to SocialChannels on upgrade, and
 * removes it again on rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <inheritdoc />
    public partial class V1110 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Existing rows receive an empty string so the NOT NULL constraint holds; the 30000
            // limit matches the model's other prompt columns.
            migrationBuilder.AddColumn<string>(
                name: "DalleImageCreationPrompt",
                table: "SocialChannels",
                type: "TEXT",
                maxLength: 30000,
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rollback discards every stored image prompt.
            migrationBuilder.DropColumn(
                name: "DalleImageCreationPrompt",
                table: "SocialChannels");
        }
    }
}
