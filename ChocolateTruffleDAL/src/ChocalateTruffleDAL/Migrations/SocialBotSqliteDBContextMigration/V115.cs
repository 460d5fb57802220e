/*
 * Adds a required SourceTitle text column to the Posts table and removes it again on rollback. EF
 * Core runs Up when the database moves forward past this step and Down when it moves back.
 * BuildTargetModel describes the whole model as it stands once Up has run: campaigns, attachments,
 * posts, settings and social channels, with the links between them. EF Core compares against that
 * description when later steps are created, so it must match the entity classes at this point.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace ChocalateTruffleDAL.Migrations.SocialBotSqliteDBContextMigration
{
    /// <summary>
    /// The DbContext attribute binds this step to SocialBotSqliteDBContext, so it runs only when
    /// that context's database is migrated. EF Core records the Migration attribute's id in its
    /// history table and sorts by it to decide the order of steps.
    /// </summary>
    [DbContext(typeof(SocialBotSqliteDBContext))]
    [Migration("20230616095956_V1.1.5")]
    public class V115 : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The column is NOT NULL, and SQLite cannot add a NOT NULL column to a table that may
            // already hold rows unless a default is given, so every existing post receives the
            // default value here. The 100-character limit is model metadata only: SQLite does not
            // enforce lengths on TEXT columns, so the database itself does not reject longer
            // values.
            migrationBuilder.AddColumn<string>(
                name: "SourceTitle",
                table: "Posts",
                type: "TEXT",
                maxLength: 100,
                nullable: false,
                defaultValue: "");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Rolling back discards every stored SourceTitle value. Running Up again afterwards
            // brings the column back holding only the default.
            migrationBuilder.DropColumn(
                name: "SourceTitle",
                table: "Posts");
        }

        /// <inheritdoc />
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            // The version annotation records which EF Core release this model description belongs
            // to.
            modelBuilder
                .HasAnnotation("ProductVersion", "7.0.5");

            // Campaign is keyed by a string ID of up to 50 characters that nothing here generates,
            // so every insert must set it. Booleans and integers both map to SQLite INTEGER, and
            // dates map to TEXT.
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

                    // This index on the foreign key column speeds up finding a channel's campaigns
                    // and the joins between the two tables.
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
                    // Post's integer key is generated on insert. Callers leave it at zero, and EF
                    // Core reads the assigned value back after saving.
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

                    // This matches the column Up adds: required, TEXT, with a 100-character limit.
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
                    b.Property<string>("ChannelName")
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.Property<string>("APIKeysCommanSeparated")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("OtherPlatformCallURL")
                        .IsRequired()
                        .HasMaxLength(30000)
                        .HasColumnType("TEXT");

                    b.Property<string>("Platform")
                        .IsRequired()
                        .HasMaxLength(100)
                        .HasColumnType("TEXT");

                    b.HasKey("ChannelName");

                    b.ToTable("SocialChannels");
                });

            // The relationships are declared separately from the columns, after every entity has
            // been described, so that each foreign key can refer to an entity that is already
            // known.
            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    // WithMany() has no navigation, so SocialChannel holds no collection of
                    // campaigns and a campaign reaches its channel only through SocialMediaTarget.
                    // Because of the cascade, deleting a channel deletes its campaigns.
                    b.HasOne("SocialBotDAL.SocialChannel", "SocialMediaTarget")
                        .WithMany()
                        .HasForeignKey("SocialMediaTargetChannelName")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("SocialMediaTarget");
                });

            modelBuilder.Entity("SocialBotDAL.DAL.Attachment", b =>
                {
                    // Cascading here means that deleting a campaign also removes its attachments.
                    // Together with the channel cascade, removing one channel can remove rows in
                    // three tables.
                    b.HasOne("SocialBotDAL.Campaign", "CampaignReferenced")
                        .WithMany()
                        .HasForeignKey("CampaignReferencedID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("CampaignReferenced");
                });

            modelBuilder.Entity("SocialBotDAL.Post", b =>
                {
                    // This is the only relationship with a navigation on both sides:
                    // Campaign.GeneratedPosts and Post.Campaign describe the same CampaignID
                    // foreign key. Deleting a campaign deletes its posts.
                    b.HasOne("SocialBotDAL.Campaign", "Campaign")
                        .WithMany("GeneratedPosts")
                        .HasForeignKey("CampaignID")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();

                    b.Navigation("Campaign");
                });

            // GeneratedPosts is the collection side of the Post relationship above, which lets a
            // campaign load its posts.
            modelBuilder.Entity("SocialBotDAL.Campaign", b =>
                {
                    b.Navigation("GeneratedPosts");
                });
#pragma warning restore 612, 618
        }
    }
}
