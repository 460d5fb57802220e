/*
 * Turns two settings columns of a social channel into prompt and command columns, adds three more
 * text columns, and on rollback removes the additions and restores the old names. Up renames
 * before it adds, so existing values stay with their rows under the new names instead of being
 * dropped; the added columns start out holding only the default. Down runs the same steps in
 * mirror order. BuildTargetModel describes the full model after Up and matches V115's description
 * except for the SocialChannel columns.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// This id sorts after V115's, so EF Core applies this step after the one that adds SourceTitle
    /// and undoes it first when rolling back past both.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230617143604_V1.1.6")]
    public class V116 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A rename keeps each row's existing text, so whatever OtherPlatformCallURL held
            // becomes that channel's TitleCreationPrompt without any value being rewritten.
            migrationBuilder.RenameColumn(
                name: "OtherPlatformCallURL",
                table: "SocialChannels",
                newName: "TitleCreationPrompt");

            // Likewise, the values that were in APIKeysCommanSeparated stay in this column under
            // the name OtherPlatformPostCommand. They are not copied into APIKeysCommaSeparated,
            // the column added next, which differs from the old name by one letter and starts with
            // the default.
            migrationBuilder.RenameColumn(
                name: "APIKeysCommanSeparated",
                table: "SocialChannels",
                newName: "OtherPlatformPostCommand");

            // Like the other added columns, this one is NOT NULL with a default, which SQLite
            // requires before it adds such a column to a table that may already hold rows; every
            // existing channel holds the default until a value is set. The 30000 limit lives in
            // the model only, because SQLite does not enforce TEXT lengths.
            migrationBuilder.AddColumn<string>(
                name: "APIKeysCommaSeparated",
                table: "SocialChannels",
                type: "TEXT",
                maxLength: 30000,
                nullable: false,
                defaultValue: "");

            // ArticleCreationPrompt and the keyword column below follow the same pattern. After
            // Up, each channel has title, article and keyword prompt columns, a post command and a
            // key list.
            migrationBuilder.AddColumn<string>(
                name: "ArticleCreationPrompt",
                table: "SocialChannels",
                type: "TEXT",
                maxLength: 30000,
                nullable: false,
                defaultValue: "");

            migrationBuilder.AddColumn<string>(
                name: "KeywordGenerationPrompt",
                table: "SocialChannels",
                type: "TEXT",
                maxLength: 30000,
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops the three added columns first, so anything stored in them after Up is
            // lost. A later Up brings them back holding only the default.
            migrationBuilder.DropColumn(
                name: "APIKeysCommaSeparated",
                table: "SocialChannels");

            migrationBuilder.DropColumn(
                name: "ArticleCreationPrompt",
                table: "SocialChannels");

            migrationBuilder.DropColumn(
                name: "KeywordGenerationPrompt",
                table: "SocialChannels");

            // The renames run last and restore the V115 names, so the values kept through Up
            // return to their original columns and the table matches the shape V115 describes.
            migrationBuilder.RenameColumn(
                name: "TitleCreationPrompt",
                table: "SocialChannels",
                newName: "OtherPlatformCallURL");

            migrationBuilder.RenameColumn(
                name: "OtherPlatformPostCommand",
                table: "SocialChannels",
                newName: "APIKeysCommanSeparated");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.5");

            // Campaign, Attachment, Post and Setting are described exactly as in V115, because
            // this step changes only the SocialChannels table.
            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<int>("AutoGenerateIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoGeneratePostCount")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoGeneratePosts")
                        .HasColumnType("INTEGER");

                    b.Property<int>("AutoPostIntervalInMinutes")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("AutoPostOnSocialMedia")
                        .HasColumnType("INTEGER");

                    b.Property<DateTime?>("CampaignExpiresOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("CampaignType")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreateOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(300)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostCreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostSentOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PromotionalLinks")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<int>("RewriteArticleLengthInWords")
                        .HasColumnType("INTEGER");

                    b.Property<bool>("RewriteTheArticle")
                        .HasColumnType("INTEGER");

                    b.Property<string>("SocialMediaTargetChannelName")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<int>("StaleDays")
                        .HasColumnType("INTEGER");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("SocialMediaTargetChannelName");

                    b.ToTable("Campaigns");
                });

            modelBuilder.Entity("SocialBotDAL.DAL.Attachment", b =>
                {
                    b.Property<string>("ID")
                        .HasMaxLength(50)
                        .HasColumnType("TEXT");

                    b.Property<string>("CampaignReferencedID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("Description")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.Property<string>("FileShortcut")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.HasKey("ID");

                    b.HasIndex("CampaignReferencedID");

                    b.ToTable("Attachments");
                });

            modelBuilder.Entity("SocialBotDAL.Post", b =>
                {
                    b.Property<int>("id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("CampaignID")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime>("CreatedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("Keywords")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("LastPostedOn")
                        .HasColumnType("TEXT");

                    b.Property<string>("PostURL")
                        .IsRequired()
                        .HasColumnType("TEXT");

                    b.Property<string>("SocialPostContent")
                        .IsRequired()
                        .HasMaxLength(65535)
                        .HasColumnType("TEXT");

                    b.Property<string>("SocialPostImageLink")
                        .IsRequired()
                        .HasMaxLength(1000)
                        .HasColumnType("TEXT");

                    b.Property<DateTime?>("SourceDate")
                        .HasColumnType("TEXT");

                    b.Property<string>("SourceTitle")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("Title")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("id");

                    b.HasIndex("CampaignID");

                    b.ToTable("Posts");
                });

            // Settings pairs a name with a value and is keyed by a generated integer Id. No index
            // or uniqueness is declared on SettingName, so the database accepts two rows with the
            // same name.
            modelBuilder.Entity("SocialBotDAL.Setting", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<string>("SettingName")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("SettingValue")
                        .IsRequired()
                        .HasMaxLength(250)
                        .HasColumnType("TEXT");

                    b.HasKey("Id");

                    b.ToTable("Settings");
                });

            modelBuilder.Entity("SocialBotDAL.SocialChannel", b =>
                {
                    // Channels are keyed by this name of up to 100 characters, which campaigns
                    // reference through SocialMediaTargetChannelName. Nothing generates it, so the
                    // name must be set before insert.
                    b.Property<string>("ChannelName")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // Each of the five long text columns allows 30000 characters, matching the
                    // limits given in Up, so the model and the schema agree.
                    b.Property<string>("APIKeysCommaSeparated")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("ArticleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("KeywordGenerationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("OtherPlatformPostCommand")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    // This is the former OtherPlatformCallURL column renamed in Up, so it keeps
                    // the limit that column already had.
                    b.Property<string>("TitleCreationPrompt")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.HasKey("ChannelName");

                    b.ToTable("SocialChannels");
                });

            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    // The relationship is required, so a campaign cannot be saved without an
                    // existing channel name. Deleting a channel cascades to its campaigns, and
                    // from each campaign to its attachments and posts.
                    b.HasOne("SocialBotDAL.SocialChannel", "SocialMediaTarget")
                        .WithMany()
                        .HasForeignKey("SocialMediaTargetChannelName")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SocialMediaTarget");
                });

            modelBuilder.Entity("SocialBotDAL.DAL.Attachment", b =>
                {
                    b.HasOne("SocialBotDAL.Campaign", "CampaignReferenced")
                        .WithMany()
                        .HasForeignKey("CampaignReferencedID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CampaignReferenced");
                });

            modelBuilder.Entity("SocialBotDAL.Post", b =>
                {
                    // GeneratedPosts on Campaign is the inverse of this link, so both navigations
                    // describe the same CampaignID foreign key.
                    b.HasOne("SocialBotDAL.Campaign", "Campaign")
                        .WithMany("GeneratedPosts")
                        .HasForeignKey("CampaignID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Campaign");
                });

            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    b.Navigation("GeneratedPosts");
                });
#pragma warning restore 612, 618
        }
    }
}
